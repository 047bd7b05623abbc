/*
 * Tests the full store opened from a level's store button. Each buy button only asks the billing;
 * a purchase counts only when delivered or restored, after which its saved flag is 1 and its
 * button stops taking clicks. Only the full pack and no-ads purchases remove ads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// The store as a level's store button opens it.
    /// </summary>
    static StoreManager OpenStore()
    {
        Build.Window<StoreManager>("Store");
        Build.Canvas();
        UIController level = Build.Filled<UIController>("Level");
        Host.Step(0.1f);
        Host.Click(level.store);
        // Two seconds let the store window open after the click.
        Host.Run(2f);
        return Object.FindObjectOfType<StoreManager>();
    }

    static string Id(string key)
    {
        return GameConfigs.GetIAPID(key);
    }

    [Fact]
    public void BuyButtonsAskTheBillingAndOnlyADeliveredPurchaseCounts()
    {
        StoreManager store = OpenStore();
        Host.Click(store.fullPack);
        Host.Click(store.levels);
        Host.Click(store.decorations);
        Host.Click(store.noAds);
        foreach (string key in new[] { "IAPID_ALL", "IAPID_LEVELS", "IAPID_DECORATION", "IAPID_NOADS" })
        {
            Assert.Contains("[SDK] purchase " + Id(key) + ": not completed", Log);
            Assert.Equal(0, PlayerPrefs.GetInt(Id(key)));
        }
        // Pressing a buy button alone neither saves a flag nor removes ads.
        Assert.False(PluginManager.Instance.IsAdRemovedByIAP);

        PluginManager.Instance.TestDeliverPurchase(Id("IAPID_NOADS"));
        Assert.Equal(1, PlayerPrefs.GetInt(Id("IAPID_NOADS")));
        Assert.True(PluginManager.Instance.IsAdRemovedByIAP);
        // The no-ads button turns gray and ignores clicks, while the others stay clickable.
        Assert.False(Host.Click(store.noAds));
        Assert.Equal(Color.gray, store.noAds.GetComponent<Image>().color);
        Assert.True(Host.Click(store.levels));

        Host.Click(store.restore);
        // A restore with nothing to restore changes no button.
        Assert.Contains("[SDK] restore purchases: none", Log);
        Assert.True(Host.Click(store.levels));
        PluginManager.Instance.TestRestore(Id("IAPID_LEVELS"));
        Assert.Equal(1, PlayerPrefs.GetInt(Id("IAPID_LEVELS")));
        Assert.False(Host.Click(store.levels));
    }

    [Fact]
    public void AllGreysEveryButtonAndOnlyAllOrNoAdsRemoveAds()
    {
        StoreManager store = OpenStore();
        Host.Click(store.decorations);
        PluginManager.Instance.TestDeliverPurchase(Id("IAPID_DECORATION"));
        Assert.False(PluginManager.Instance.IsAdRemovedByIAP);
        // Buying decorations leaves ads on and the full pack still clickable.
        Assert.True(Host.Click(store.fullPack));

        PluginManager.Instance.TestDeliverPurchase(Id("IAPID_ALL"));
        Assert.True(PluginManager.Instance.IsAdRemovedByIAP);
        foreach (Button button in new[] { store.fullPack, store.levels, store.decorations, store.noAds })
        {
            Assert.False(Host.Click(button));
        }
    }
}
