/*
 * Drives the home page built by OpenHome: the play button ignores clicks during the intro, then
 * takes one click and goes through Loading to StoryPage; the menu buttons open the privacy link,
 * the rate and store windows and the reset confirmation; tapping the logo restarts its sound.
 * OpenAndClose holds the shared open, check and close steps, including the hiding of the
 * more-games button.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomePageTests : GameTest
{
    HomePage m_home;

    void OpenHome()
    {
        Build.Scene("HomePage", () =>
        {
            Build.Canvas();
            m_home = Build.Filled<HomePage>("HomePage");
            m_home.moreGame = Build.Add<MoreGameButton>("moreGame", m_home.transform);
            Build.Object("icon", m_home.playBtn.transform);
        });
    }

    [Fact]
    public void PlayWorksAfterTheIntroAndGoesThroughLoadingToTheStory()
    {
        Host.AddScene("Loading", () => Build.Add<LoadingManager>("LoadingManager"));
        Host.AddScene("StoryPage", () => { });
        OpenHome();
        // A click at 1.5 s leaves the page in place even 3 s later; only the click near 4.5 s is
        // taken, and a second one right after is refused.
        Host.Run(1.5f);
        Host.Click(m_home.playBtn);
        Host.Run(3f);
        Assert.Equal("HomePage", SceneManager.GetActiveScene().name);
        Assert.True(Host.Click(m_home.playBtn));
        Assert.False(Host.Click(m_home.playBtn));
        // About 2.1 s pass before Loading is active, then about 4.1 s more before StoryPage.
        Host.Run(2.1f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Host.Run(4.1f);
        Assert.Equal("StoryPage", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuButtonsOpenTheLinkTheWindowsAndTheResetConfirmation()
    {
        GameData.Instance.setMaxAvailableId(3);
        Build.Window<RateUS>("RateUs");
        Build.Window<StoreManager>("Store");
        Build.Window<BackWindow>("BackWindow");
        OpenHome();
        Host.Run(2.5f);

        Host.Click(m_home.privacyBtn);
        Assert.Contains("Application.OpenURL: https://www.studio.example/privacy/", Log);
        OpenAndClose<RateUS>(m_home.rateUs, w => w.no, true);
        OpenAndClose<StoreManager>(m_home.store, w => w.closeBtn, true);
        // Yes on the reset confirmation clears saved progress; reloading the data shows the level
        // count back at zero.
        OpenAndClose<BackWindow>(m_home.reset, w => w.yes, false);
        GameData.Instance.loadDatas();
        Assert.Equal(0, GameData.Instance.MaxAvailableId);

        // Taps restart the logo sound rather than overlap it.
        Host.Click(m_home.logoBtn);
        Host.Click(m_home.logoBtn);
        Assert.Single(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name.EndsWith("Home/logo"));
    }

    /// <summary>
    /// Opens the window with the menu button and closes it with its own button; the more-games button is
    /// hidden while a window that hides it is open.
    /// </summary>
    void OpenAndClose<T>(Button opener, Func<T, Button> closer, bool hidesMoreGame) where T : PopWindow
    {
        Host.Click(opener);
        T window = UnityEngine.Object.FindObjectOfType<T>();
        Assert.NotNull(window);
        // Only BackWindow leaves the more-games button shown; the rate and store windows hide it.
        Assert.Equal(hidesMoreGame, !m_home.moreGame.gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.True(Host.Click(closer(window)));
        Host.Run(0.6f);
        Assert.False(window);
        Assert.True(m_home.moreGame.gameObject.activeSelf);
    }
}
