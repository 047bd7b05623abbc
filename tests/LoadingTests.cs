using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingTests : GameTest
{
    /// <summary>
    /// With the home-to-map flag the target opens after the delay with no ad asked; without it Android
    /// asks for an interstitial and opens the target from its callback, iOS asks for the native ad and
    /// opens the target beside it.
    /// </summary>
    [Theory]
    [InlineData(true, RuntimePlatform.Android, "")]
    [InlineData(false, RuntimePlatform.Android, "Andriod\nIsSuccessFalse\nLoadNext")]
    [InlineData(false, RuntimePlatform.IPhonePlayer, "IOS")]
    public void LoadingOpensItsTargetAfterTheDelay(bool homeToMap, RuntimePlatform platform, string adLog)
    {
        Host.Platform = platform;
        Host.AddScene("Map", () => { });
        GameManager.Instance.HomeTOMap = homeToMap;
        LoadingManager.SCENE_NAME = "Map";
        Build.Scene("Loading", () => Build.Add<LoadingManager>("LoadingManager"));
        Host.Run(3.9f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Host.Run(0.3f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        string log = Log.Replace("\r", "");
        Assert.Contains(adLog, log);
        Assert.Equal(homeToMap, !log.Contains("IsSuccess") && !log.Contains("IOS"));
    }
}
