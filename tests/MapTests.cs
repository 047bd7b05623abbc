using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    static readonly Vector2 Level1 = new Vector2(-149.2f, -233f);
    static readonly Vector2 Level2 = new Vector2(-16f, -148f);
    static readonly Vector2 Waypoint = new Vector2(74f, -125f);
    static readonly Vector2 Level3 = new Vector2(-39f, -17f);

    MapManager m_map;

    public MapTests()
    {
        Host.AddScene("Loading", () => Build.Add<LoadingManager>("Loading"));
        Host.AddScene("Level1_BedDecoration", () => { });
        Host.AddScene("Level3_Car", () => { });
        // The map scene: seven level buttons, each with its number and its hidden new badge.
        Host.AddScene("Map", () =>
        {
            Build.Canvas();
            m_map = Build.Filled<MapManager>("MapManager");
            m_map.arrow.gameObject.AddComponent<Image>();
            for (int i = 0; i < 4; i++)
            {
                m_map.levelBtnBg.Add(Sprite.Create(new Texture2D(1, 1), new Rect(), Vector2.zero));
            }
            for (int i = 0; i < 7; i++)
            {
                Button button = Build.Add<Button>("Level" + (i + 1), m_map.levelGroup.transform);
                button.gameObject.AddComponent<Image>();
                Build.Object("Number", button.transform);
                Build.Object("New", button.transform).SetActive(false);
                m_map.levelBtns.Add(button);
            }
        });
    }

    /// <summary>
    /// Opens the map as the game does, through the Loading scene, which reads the saved progress.
    /// </summary>
    void Visit()
    {
        LoadingManager.SCENE_NAME = "Map";
        SceneManager.LoadScene("Loading");
        Host.Run(4.1f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Levels 2 to 7: o open, n open and new, - locked (level 1 keeps its scene look).
    /// </summary>
    string Open()
    {
        string open = string.Empty;
        for (int i = 1; i < 7; i++)
        {
            Button button = m_map.levelBtns[i];
            int look = m_map.levelBtnBg.IndexOf(button.GetComponent<Image>().sprite);
            open += button.enabled ? (look == 1 ? "o" : look == 3 ? "n" : "?") : look == 0 ? "-" : "?";
        }
        return open;
    }

    /// <summary>
    /// Taps a level and records the arrow every frame until the map is left.
    /// </summary>
    List<Vector2> Walk(int level)
    {
        Assert.True(Host.Click(m_map.levelBtns[level - 1]));
        List<Vector2> seen = new List<Vector2>();
        for (int i = 0; i < 300 && SceneManager.GetActiveScene().name == "Map"; i++)
        {
            seen.Add(m_map.arrow.anchoredPosition);
            Host.Step(Host.FrameSeconds);
        }
        return seen;
    }

    static int At(List<Vector2> seen, Vector2 spot)
    {
        return seen.FindIndex(p => (p - spot).magnitude < 0.01f);
    }

    [Fact]
    public void ArrowWalksToTheChosenLevelBeforeLoadingOpensIt()
    {
        // Level 2's ending saves it as the highest level reached.
        GameData.Instance.setMaxAvailableId(2);
        Visit();
        Assert.Equal("oo----", Open());
        Assert.False(Host.Click(m_map.levelBtns[3]));

        List<Vector2> seen = Walk(3);
        Assert.True(0 < At(seen, Level2) && At(seen, Level2) < At(seen, Waypoint) && At(seen, Waypoint) < At(seen, Level3));
        Assert.Equal(Level3, seen[seen.Count - 1]);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Host.Run(4.1f);
        Assert.Equal("Level3_Car", SceneManager.GetActiveScene().name);

        // Back on the map the arrow starts at level 3 and walks down through the waypoint to level 1; a tap
        // on level 2 while it walks is ignored.
        Visit();
        Assert.True(Host.Click(m_map.levelBtns[0]));
        seen = Walk(2);
        Assert.Equal(Level3, seen[0]);
        Assert.True(At(seen, Waypoint) < At(seen, Level2) && At(seen, Level2) < At(seen, Level1));
        Host.Run(4.1f);
        Assert.Equal("Level1_BedDecoration", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NewLevelBadgeShowsOnTheLevelJustReached()
    {
        Singleton<GameManager>.Instance.SetMaxLevel(3);
        Visit();
        Assert.Equal("oon---", Open());
        Assert.True(m_map.levelBtns[3].transform.GetChild(1).gameObject.activeSelf);
        Assert.Same(m_map.levelBtnBg[3], m_map.levelBtns[3].GetComponent<Image>().sprite);

        // The last level's preview reports level 7, which has no badge.
        Singleton<GameManager>.Instance.SetMaxLevel(7);
        Visit();
        Assert.Equal("oooooo", Open());
        Assert.DoesNotContain(m_map.levelBtns, b => b.transform.GetChild(1).gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LevelsPurchaseOrRestoreOpensEveryLevel(bool restore)
    {
        // Made as the store's buttons make it.
        _ = IapManager.instance;
        Visit();
        Assert.Equal("------", Open());
        if (restore)
        {
            PluginManager.Instance.TestRestore(GameConfigs.GetIAPID("IAPID_ALL"));
        }
        else
        {
            PluginManager.Instance.TestDeliverPurchase(GameConfigs.GetIAPID("IAPID_LEVELS"));
        }
        Visit();
        Assert.Equal("oooooo", Open());
    }

    [Fact]
    public void HomeButtonAsksBeforeLoadingTheHomePage()
    {
        Build.Window<BackWindow>("BackWindow");
        // Reached from the home page, the map listens to ads for its music while it is open.
        GameManager.Instance.HomeTOMap = false;
        Visit();
        AudioClip music = m_map.bgMusic = new AudioClip();
        Assert.True(Host.Click(m_map.homeBtn));
        BackWindow back = GameObject.Find("/Canvas").GetComponentInChildren<BackWindow>();
        Host.Run(0.6f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.True(Host.Click(back.yes));
        Host.Step(Host.FrameSeconds);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal("HomePage", LoadingManager.SCENE_NAME);
        PluginManager.Instance.TestCloseAd(AdType.INTERSTITIAL);
        Assert.DoesNotContain(AudioManager.Instance.GetComponents<AudioSource>(), s => s.clip == music && s.isPlaying);
    }

    [Fact]
    public void RatingPromptOpensOnEveryThirdVisit()
    {
        Build.Window<RateUS>("RateUs");
        for (int visit = 1; visit <= 6; visit++)
        {
            Visit();
            RateUS rate = GameObject.Find("/Canvas").GetComponentInChildren<RateUS>();
            Assert.Equal(visit % 3 == 0, rate != null);
            if (rate != null)
            {
                // More games is hidden while the prompt is open.
                Assert.False(m_map.moreGame.gameObject.activeSelf);
                Assert.True(Host.Click(rate.no));
                Host.Run(0.6f);
                Assert.True(m_map.moreGame.gameObject.activeSelf);
            }
        }
    }
}
