// Stand-in for the publisher's SDK (ads, billing, rating, analytics; global namespace): no service is
// reached. No ad shows and nothing is bought; only a test's own call to a Test* method of
// PluginManager delivers an ad event, a reward or a purchase.
using System;
using UnityEngine;

public enum AdType
{
    AD_SCREEN,
    AD_BANNER,
    BANNER,
    INTERSTITIAL,
    Video
}

public enum Position
{
    MIDDLE,
    BOTTOM
}

public static class AdTypeList
{
    public const AdType curShowAdType = AdType.INTERSTITIAL;
    public const Position bannerPos = Position.BOTTOM;
}

public static class NativeAdsPanel
{
    /// <summary>The small native ad, id 2722 as LoadingManager shows it on the same iOS path.</summary>
    public const AdType SmallNativeAdPriority = (AdType)2722;
    public const AdType InterstitalPriority = AdType.INTERSTITIAL;
}

public static class UIManager
{
    /// <summary>No banner is shown, so it takes no room.</summary>
    public static float AdAreaHeight
    {
        get { return 0f; }
    }
}

public class AdsPlugin
{
    internal readonly System.Collections.Generic.HashSet<AdType> m_Loaded = new System.Collections.Generic.HashSet<AdType>();

    /// <summary>No ad is shown, unless a test loaded one of this type with TestLoadAd.</summary>
    public bool ShowAd(int adType)
    {
        return ShowAd((AdType)adType);
    }

    public bool ShowAd(AdType adType)
    {
        return m_Loaded.Remove(adType);
    }

    public void SetPosition(int adType, Position position)
    {
    }

    public void SetPosition(AdType adType, Position position)
    {
    }
}

public class InternalSDK
{
    public void popAlertDialog(string message)
    {
        Debug.Log("[SDK] alert dialog: " + message);
    }
}

public class PluginManager
{
    private static PluginManager s_Instance;

    public readonly AdsPlugin adsPlugin = new AdsPlugin();
    public readonly InternalSDK internalSDk = new InternalSDK();
    private Action<bool> m_RewardCallback;

    public event Action<string> OnPurchaseSuccessEvent;
    public event Action<string[]> OnRestoreQuerySuccessEvent;
    public event Action<string> OnRestoreSuccessEvent;
    public event Action OnStartIapEvent;
    public event Action OnEndIapEvent;
    public event Action<AdType> OnAdsShowHandler;
    public event Action<AdType> OnAdsWillRemoveHandler;
    public event Action<AdType> OnAdsRemoveHandler;
    /// <summary>Item name, amount, skipped.</summary>
    public event Action<string, int, bool> OnAdsRewardHandler;

    static PluginManager()
    {
        Host.Resetting += () => s_Instance = null;
    }

    public static PluginManager Instance
    {
        get { return s_Instance ?? (s_Instance = new PluginManager()); }
    }

    public bool IsAdRemovedByIAP { get; set; }

    /// <summary>The network is taken as reachable: the callback runs at once.</summary>
    public void AddNetworkCheckCallBack(Action<string> callback)
    {
        callback("connected");
    }

    /// <summary>The purchase begins and ends with nothing bought.</summary>
    public void PurchaseById(string iapId, int quantity)
    {
        OnStartIapEvent?.Invoke();
        Debug.Log("[SDK] purchase " + iapId + ": not completed");
        OnEndIapEvent?.Invoke();
    }

    /// <summary>The restore begins and ends with nothing restored.</summary>
    public void RestoreAllPurchases()
    {
        OnStartIapEvent?.Invoke();
        Debug.Log("[SDK] restore purchases: none");
        OnEndIapEvent?.Invoke();
    }

    public void RateUs()
    {
        Debug.Log("[SDK] rate us page opened");
    }

    /// <summary>Takes the request (a cross promotion stands in for the missing reward ad) and answers
    /// true, but the reward comes only from TestDeliverReward.</summary>
    public bool ShowRewardAdOrShowCrossIfRewardNotReady()
    {
        Debug.Log("[SDK] reward ad requested: cross promotion shown");
        return true;
    }

    /// <summary>The callback is kept; only TestDeliverReward calls it (with true).</summary>
    public void ShowInterstitialRewardAd(Action<bool> callback)
    {
        m_RewardCallback = callback;
    }

    /// <summary>Test only: a purchase of iapId goes through (begin, success, end).</summary>
    public void TestDeliverPurchase(string iapId)
    {
        OnStartIapEvent?.Invoke();
        OnPurchaseSuccessEvent?.Invoke(iapId);
        OnEndIapEvent?.Invoke();
    }

    /// <summary>Test only: a restore finds these ids (begin, query success, one restore success each,
    /// end).</summary>
    public void TestRestore(params string[] ids)
    {
        OnStartIapEvent?.Invoke();
        OnRestoreQuerySuccessEvent?.Invoke(ids);
        foreach (string id in ids)
        {
            OnRestoreSuccessEvent?.Invoke(id);
        }
        OnEndIapEvent?.Invoke();
    }

    /// <summary>Test only: the rewarded ad pays out and closes: the pending ShowInterstitialRewardAd
    /// callback gets true, then the reward event, then TestCloseAd(AdType.Video).</summary>
    public void TestDeliverReward()
    {
        EndRewardAd(true);
    }

    /// <summary>Test only: the rewarded ad is skipped or fails: the pending ShowInterstitialRewardAd
    /// callback gets false, then TestCloseAd(AdType.Video).</summary>
    public void TestSkipReward()
    {
        EndRewardAd(false);
    }

    private void EndRewardAd(bool rewarded)
    {
        Action<bool> callback = m_RewardCallback;
        m_RewardCallback = null;
        callback?.Invoke(rewarded);
        if (rewarded)
        {
            OnAdsRewardHandler?.Invoke("reward", 1, false);
        }
        TestCloseAd(AdType.Video);
    }

    /// <summary>Test only: an ad of this type is loaded, so the next ShowAd of it answers true.</summary>
    public void TestLoadAd(AdType adType)
    {
        adsPlugin.m_Loaded.Add(adType);
    }

    /// <summary>Test only: an ad of this type comes on screen.</summary>
    public void TestShowAd(AdType adType)
    {
        OnAdsShowHandler?.Invoke(adType);
    }

    /// <summary>Test only: an ad of this type closes (will-remove, then removed).</summary>
    public void TestCloseAd(AdType adType)
    {
        OnAdsWillRemoveHandler?.Invoke(adType);
        OnAdsRemoveHandler?.Invoke(adType);
    }
}

public class ModuleManager
{
    public static readonly ModuleManager Instance = new ModuleManager();

    /// <summary>Analytics: one log line a screen.</summary>
    public void EnterModule(string moduleName, bool isShowCBCP)
    {
        Debug.Log("[SDK] enter module " + moduleName);
    }
}

/// <summary>The publisher's more-games button; it does nothing here.</summary>
public class MoreGameButton : MonoBehaviour
{
}

public static class AndroidHelper
{
    /// <summary>The Java side of the store; it reports the Google Play platform code, 32.</summary>
    public static AndroidJavaObject getIapManagerAndroidObject()
    {
        AndroidJavaObject store = new AndroidJavaObject("IapManager");
        store.SetStatic("platformCode", 32);
        return store;
    }
}
