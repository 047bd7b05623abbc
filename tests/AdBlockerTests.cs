/*
 * Checks the loading overlay put up at launch: it goes at once when no interstitial is loaded,
 * stays until that interstitial closes when one is, and a pictured overlay fades to zero alpha
 * before being destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdBlockerTests : GameTest
{
    /// <summary>
    /// Counts builds of the HomePage scene, so a test can see whether the launch went on.
    /// </summary>
    int m_homeLoads;

    /// <summary>
    /// The launch screen puts up the overlay and asks for an interstitial before the home page.
    /// </summary>
    void Launch()
    {
        Build.Prefab<AdBlocker>("ELVOTEC4008/Prefab/AdBlocker", b => Build.Add<Image>("Bg", b.transform));
        Host.AddScene("HomePage", () => m_homeLoads++);
        Build.Filled<LauchManager>("LauchManager");
        Host.Run(1.2f);
    }

    [Fact]
    public void WithoutAnInterstitialTheOverlayGoesAtOnce()
    {
        Launch();
        Host.Step(0.1f);
        // Unity objects convert to false once destroyed, so this checks the overlay is gone, not
        // just unset.
        Assert.False(AdBlocker.Instance);
        Assert.Equal(1, m_homeLoads);
    }

    [Fact]
    public void AnInterstitialHoldsTheOverlayUntilItCloses()
    {
        PluginManager.Instance.TestLoadAd(AdType.INTERSTITIAL);
        Launch();
        Host.Run(1f);
        Assert.True(AdBlocker.Instance);
        // Closing a video ad must not release the overlay; the home page still has not loaded.
        PluginManager.Instance.TestCloseAd(AdType.Video);
        Host.Step(0.1f);
        Assert.Equal(0, m_homeLoads);

        PluginManager.Instance.TestCloseAd(AdType.INTERSTITIAL);
        Host.Step(0.1f);
        Assert.Equal(1, m_homeLoads);
    }

    [Fact]
    public void AnOverlayWithAPictureFadesOutThenGoes()
    {
        Build.Prefab<AdBlocker>("ELVOTEC4008/Prefab/AdBlocker", b => Build.Add<Image>("Bg", b.transform).sprite = Sprite.Create(new Texture2D(1, 1), new Rect(), Vector2.zero));
        AdBlocker.ShowLoading();
        Image overlay = AdBlocker.Instance.GetComponentInChildren<Image>();
        AdBlocker.RemoveLoading();
        Host.Run(1f);
        Assert.Equal(0f, overlay.color.a);
        Assert.False(AdBlocker.Instance);
    }
}
