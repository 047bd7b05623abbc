/*
 * Checks that the launch screen waits between 0.5 and 1.5 seconds, then builds the HomePage scene
 * and makes it active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void LaunchScreenLoadsTheHomePage()
    {
        bool homeBuilt = false;
        Host.AddScene("HomePage", () => homeBuilt = true);
        Build.Scene("Launch", () =>
        {
            Build.Canvas();
            Build.Filled<LauchManager>("LauchManager");
        });
        Host.Run(0.5f);
        Assert.False(homeBuilt);
        Host.Run(1f);
        Assert.True(homeBuilt);
        Assert.Equal("HomePage", SceneManager.GetActiveScene().name);
    }
}
