using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LockIconTests : GameTest
{
    /// <summary>
    /// A lock icon as a level scene holds it: its own image and button over the tool or decoration.
    /// </summary>
    static LockIcon Icon(LockType type, string id)
    {
        GameObject go = Build.Object(id, GameObject.Find("/Canvas").transform);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        LockIcon icon = go.AddComponent<LockIcon>();
        icon.type = type;
        icon.id = id;
        icon.lockImage = Build.Object("Lock", go.transform);
        icon.image = Build.Add<Image>("Item", go.transform);
        return icon;
    }

    static int MiniStores()
    {
        return GameObject.Find("/Canvas").GetComponentsInChildren<MiniStoreManager>().Length;
    }

    [Fact]
    public void IconUnlocksOnlyForADeliveredReward()
    {
        Build.Scene("Level2", () => Build.Canvas());
        LockIcon icon = Icon(LockType.Level, "level2_tool");
        LockIcon other = Icon(LockType.Level, "level3_tool");
        Host.Run(0.1f);
        Assert.True(icon.lockImage.activeSelf);

        // The tap asks for a rewarded ad; the stand-in shows none until the test delivers one.
        Assert.True(Host.Click(icon.GetComponent<Button>()));
        Host.Run(1f);
        Assert.True(icon.lockImage.activeSelf);
        // A skipped ad leaves it locked, and the next tap asks again.
        PluginManager.Instance.TestSkipReward();
        Host.Run(0.1f);
        Assert.True(icon.lockImage.activeSelf);
        Assert.True(Host.Click(icon.GetComponent<Button>()));
        PluginManager.Instance.TestDeliverReward();
        Host.Run(0.1f);
        Assert.False(icon.lockImage.activeSelf);
        Assert.True(other.lockImage.activeSelf);

        // The unlock is saved: the scene opened again starts with the icon open.
        Build.Scene("Level2", () => Build.Canvas());
        icon = Icon(LockType.Level, "level2_tool");
        Host.Run(0.1f);
        Assert.False(icon.isLock);
        Assert.False(icon.GetComponent<Image>().enabled);

        // The unlock lasts a day from the reward: saved 23 hours ago it holds, saved 25 hours ago it has run out.
        PlayerPrefs.SetString("level2_tool", System.DateTime.Now.AddHours(-23).Ticks.ToString());
        Host.Run(0.1f);
        Assert.False(icon.lockImage.activeSelf);
        PlayerPrefs.SetString("level2_tool", System.DateTime.Now.AddHours(-25).Ticks.ToString());
        Host.Run(0.1f);
        Assert.True(icon.lockImage.activeSelf);
    }

    [Fact]
    public void PurchasesUnlockByTypeAndWaxSticksOpenTheMiniStore()
    {
        Build.Window<MiniStoreManager>("MiniStore", w => w.given.gameObject.AddComponent<Button>());
        Build.Scene("Level4", () => Build.Canvas());
        _ = IapManager.instance;
        LockIcon level = Icon(LockType.Level, "brush");
        LockIcon deco = Icon(LockType.Decorations, "sofa");
        LockIcon wax = Icon(LockType.WaxSticks, "wax");
        Host.Run(0.1f);
        // A locked wax stick opens the mini store as the scene starts.
        Assert.Equal(1, MiniStores());
        Assert.Same(wax, LockIcon.CurrentClickItem);

        PluginManager.Instance.TestDeliverPurchase(GameConfigs.GetIAPID("IAPID_LEVELS"));
        Host.Run(0.6f);
        Assert.Equal(0, MiniStores());
        Assert.Equal("False True True", level.isLock + " " + deco.isLock + " " + wax.isLock);
        Assert.False(deco.image.raycastTarget);

        PluginManager.Instance.TestDeliverPurchase(GameConfigs.GetIAPID("IAPID_DECORATION"));
        Host.Run(0.1f);
        Assert.Equal("False False True", level.isLock + " " + deco.isLock + " " + wax.isLock);
        Assert.True(deco.image.raycastTarget);

        // Its tap opens the mini store again; only the full purchase opens it.
        Assert.True(Host.Click(wax.GetComponent<Button>()));
        Assert.Equal(1, MiniStores());
        PluginManager.Instance.TestDeliverPurchase(GameConfigs.GetIAPID("IAPID_ALL"));
        Host.Run(0.1f);
        Assert.False(wax.isLock);
    }
}
