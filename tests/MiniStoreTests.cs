/*
 * Tests the mini store that a locked wax-sticks icon opens as its scene starts. Open registers the
 * mini store and store windows, builds the icon and runs one second so the store appears; m_icon
 * keeps the icon for the unlock checks. One test covers buying and the free unlock, which waits
 * for a delivered reward, and the other covers swapping to the full store and closing on a
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiniStoreTests : GameTest
{
    LockIcon m_icon;

    /// <summary>
    /// A locked wax-sticks icon opens the mini store as its scene starts.
    /// </summary>
    MiniStoreManager Open()
    {
        Build.Window<MiniStoreManager>("MiniStore", w => w.given.gameObject.AddComponent<Button>());
        Build.Window<StoreManager>("Store");
        Build.Canvas();
        m_icon = Build.Filled<LockIcon>("WaxSticks");
        m_icon.gameObject.AddComponent<Image>();
        m_icon.type = LockType.WaxSticks;
        m_icon.id = "wax";
        // One second is enough for the icon to open the mini store window.
        Host.Run(1f);
        return Object.FindObjectOfType<MiniStoreManager>();
    }

    [Fact]
    public void BuyingAsksTheBillingAndTheFreeUnlockWaitsForTheReward()
    {
        MiniStoreManager mini = Open();
        Host.Click(mini.given.GetComponent<Button>());
        Host.Click(mini.full);
        // With no purchase delivered, each buy button only logs an incomplete purchase and the
        // mini store stays open.
        Assert.Contains("[SDK] purchase " + GameConfigs.GetIAPID("IAPID_LEVELS") + ": not completed", Log);
        Assert.Contains("[SDK] purchase " + GameConfigs.GetIAPID("IAPID_ALL") + ": not completed", Log);
        Assert.True(mini);

        Host.Click(mini.getFree);
        Host.Run(1f);
        // The free button closes the mini store at once, but the icon stays locked until the
        // reward arrives.
        Assert.False(mini);
        Assert.True(m_icon.lockImage.activeSelf);
        PluginManager.Instance.TestDeliverReward();
        Host.Step(0.1f);
        Assert.False(m_icon.lockImage.activeSelf);
    }

    [Fact]
    public void StoreButtonSwapsToTheStoreAndAPurchaseClosesTheMiniStore()
    {
        MiniStoreManager mini = Open();
        Host.Click(mini.store);
        Host.Run(1f);
        Assert.False(mini);
        Assert.True(Object.FindObjectOfType<StoreManager>());

        // Tapping the still-locked icon opens a fresh mini store.
        Host.Click(m_icon.imagebutton);
        Host.Run(1f);
        mini = Object.FindObjectOfType<MiniStoreManager>();
        Assert.True(mini);
        PluginManager.Instance.TestDeliverPurchase(GameConfigs.GetIAPID("IAPID_LEVELS"));
        Host.Run(0.1f);
        // Only the open mini store closes: the one left through the store button no longer listens.
        Assert.Single(AudioManager.Instance.GetComponents<AudioSource>(), s => s.clip.name.EndsWith("pop_up_close"));
        Host.Run(1f);
        Assert.False(mini);
    }
}
