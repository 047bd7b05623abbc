/*
 * Covers the BackWindow confirmation shared by the back, quit, reset, home and delete actions.
 * Answer presses yes or no on whichever instance is open and waits until it is destroyed; Confirm
 * opens it with a BackType the way its callers do, then answers yes. Each test then checks what
 * the choice changed: the active scene, LoadingManager's next scene, GameManager flags, saved
 * progress or player prefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BackWindowTests : GameTest
{
    public BackWindowTests()
    {
        Build.Window<BackWindow>("BackWindow");
        Build.Canvas();
        // An empty Loading scene, loaded by yes on the level and home actions, so tests can read
        // its name as the active scene.
        Host.AddScene("Loading", () => { });
    }

    /// <summary>
    /// Clicks the open confirmation's button, then lets it close.
    /// </summary>
    static void Answer(bool yes)
    {
        Host.Step(0.1f);
        BackWindow back = Object.FindObjectOfType<BackWindow>();
        Host.Click(yes ? back.yes : back.no);
        Host.Run(1f);
        Assert.False(back);
    }

    /// <summary>
    /// Opens the confirmation as its callers do.
    /// </summary>
    static void Confirm(BackType type)
    {
        PopWindowMgr.Instance.Open<BackWindow>("BackWindow").SetBgAndClick(type);
        Answer(true);
    }

    [Fact]
    public void LevelBackButtonAsksBeforeReturningToTheMap()
    {
        UIController level = Build.Filled<UIController>("Level");
        Host.Step(0.1f);
        Host.Click(level.backMap);
        Answer(false);
        Assert.NotEqual("Loading", SceneManager.GetActiveScene().name);

        Host.Click(level.backMap);
        Answer(true);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal("Map", LoadingManager.SCENE_NAME);
        Assert.False(GameManager.Instance.HomeTOMap);
    }

    [Fact]
    public void YesQuitsKeepingWhatWasBought()
    {
        string noAds = GameConfigs.GetIAPID("IAPID_NOADS");
        IapManager.instance.BuyItems("IAPID_NOADS");
        // Delivered through the test hook so the purchase flag is stored before the quit.
        PluginManager.Instance.TestDeliverPurchase(noAds);
        Confirm(BackType.ExitGame);
        Assert.Contains("Application.Quit", Log);

        // A new start reads the purchase back.
        Host.Reset();
        Assert.Equal(1, PlayerPrefs.GetInt(noAds));
    }

    [Fact]
    public void YesResetsClearsTheEyeOrGoesHome()
    {
        GameData.Instance.setMaxAvailableId(3);
        Confirm(BackType.Reset);
        Assert.Equal(0, GameData.Instance.MaxAvailableId);

        Build.Window<EyeWindow>("EyeWindow");
        EyeWindow eye = PopWindowMgr.Instance.Open<EyeWindow>("EyeWindow");
        GameManager.Instance.eyeLashIndex = 2;
        GameManager.Instance.blusherIndex = 3;
        Host.Step(0.1f);
        // The eye window's delete button opens the confirmation itself, so only Answer is needed
        // here, not Confirm.
        Host.Click(eye.delete);
        Answer(true);
        Assert.Equal(0, GameManager.Instance.eyeLashIndex);
        Assert.Equal(0, GameManager.Instance.blusherIndex);
        Assert.Equal(1, eye.paintCanvas.clearCount);

        GameManager.Instance.HomeTOMap = false;
        Confirm(BackType.Home);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal("HomePage", LoadingManager.SCENE_NAME);
        Assert.Equal(1f, LoadingManager.delay);
        Assert.True(GameManager.Instance.HomeTOMap);
    }
}
