/*
 * One persistent object routes in-app purchases through PluginManager. Awake discards duplicates,
 * then subscribes its handlers to the plugin's purchase, restore and ad events. Buy calls turn a
 * config key into a store id and request it. A successful purchase or each restored id marks that
 * id as bought in PlayerPrefs and fires onPurchaseItemsSuccess. For the all-items or no-ads
 * product it also turns ads off. Most other handlers have empty bodies.
 */
using UnityEngine;
using UnityEngine.Events;
public class IapManager : MonoBehaviour
{
    private static IapManager _inst = null;
    public UnityAction onPurchaseItemsSuccess;
    void Awake()
    {
        // A second instance destroys its own object before subscribing, so each plugin event
        // reaches one handler.
        if(_inst)
        {
            Destroy(this.gameObject);
            return;
        }
        _inst = this;
        DontDestroyOnLoad(this.gameObject);

        InitIapCallback();
    }

    void InitIapCallback()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
        PluginManager.Instance.OnRestoreQuerySuccessEvent += OnRestoreQuerySuccess;
        PluginManager.Instance.OnRestoreSuccessEvent += OnRestoreSuccess;
        PluginManager.Instance.OnStartIapEvent += OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent += OnProductRequestEnd;
        PluginManager.Instance.OnAdsRemoveHandler += OnCloseVedio;
        PluginManager.Instance.OnAdsRewardHandler += OnRewardShowed;
    }

    public static IapManager instance
    {
        get
        {
            // AddComponent runs Awake at once on an active object, which stores the new component
            // in _inst and subscribes it.
            if (_inst == null)
            {
                GameObject go = new GameObject("[IapManager]");
                return go.AddComponent<IapManager>() as IapManager;
            }
            return _inst;
        }
        set
        {
            _inst = value;
        }
    }

    bool IsBuy(string iapId)
    {
        bool hasBuy = false;
        // Any stored value other than 0 counts as bought.
        if (PlayerPrefs.GetInt(iapId, 0) == 0)
        {
            hasBuy = false;
        }
        else
        {
            hasBuy = true; 
        }
        return hasBuy;
    }

    public void BuyAll()
    {
        string iapid = GameConfigs.GetIAPID("IAPID_ALL");
        PluginManager.Instance.PurchaseById(iapid, 0);
    }

    public void BuyItems(string key)
    {
        string iapid = GameConfigs.GetIAPID(key);
        string iapidAll = GameConfigs.GetIAPID("IAPID_ALL");
        PluginManager.Instance.PurchaseById(iapid, 0);
    }
   
    void OnPurchaseSuccess(string iapId)
    {
        Debug.Log("Buy Successful" + iapId);
        SetBuy(iapId);
    }

    private void SetBuy(string iapId)
    {
        // The store id itself is the PlayerPrefs key; no PlayerPrefs.Save call follows here.
        PlayerPrefs.SetInt(iapId, 1);
        Debug.Log("IAP :" + iapId + "Value" +  PlayerPrefs.GetInt(iapId, 0));

        // The listener fires for every bought id, and it fires before the ad flag below changes.
        if(onPurchaseItemsSuccess!=null)
        {
            onPurchaseItemsSuccess.Invoke();
        }

        // Either product switches ads off through the plugin flag that GameManager.AdAreaHeight
        // and LauchManager read.
        if(iapId == GameConfigs.GetIAPID("IAPID_ALL") || iapId == GameConfigs.GetIAPID("IAPID_NOADS"))
        {
            PluginManager.Instance.IsAdRemovedByIAP = true;
        }
    }
    /// <summary>
    /// 恢复购买，所有关于恢复购买的操作在Restore的回调函数中做
    /// </summary>
    public void Restore()
    {
        PluginManager.Instance.RestoreAllPurchases();
    }

    void OnPurchaseFailed(string iapId)
    {
    }

    void OnPurchaseCancelled(string iapId)
    {
    }

    void OnRestoreFailed(string iapId)
    {
    }

    void OnRestoreQuerySuccess(string[] iapIds)
    {
        // Each restored id goes through SetBuy, so the listener fires once per id; a null or empty
        // list does nothing.
        if (iapIds != null && iapIds.Length > 0)
        {
            for (int i = 0; i < iapIds.Length; i++)
            {
                string iapId = iapIds[i];
                SetBuy(iapId);
            }
        }
        else
        {

        }
    }

    void OnRestoreSuccess(string iapId)
    {
    }

    void OnRestoreCancelled(string iapId)
    {
    }

    void OnNoRestore()
    {
    }

    void OnProductRequestBegin()
    {
    }
    void OnProductRequestEnd()
    {
    }

    void OnProductsNotReady()
    {
    }

    /// <summary>
    /// Subscribed to OnAdsRemoveHandler, so it runs for every ad type removed.
    /// </summary>
    public void OnCloseVedio(AdType adType)
    {
        Unlock();
    }

    public void OnRewardShowed(string adName, int amount, bool isSkipped)
    {
    }
    private void Unlock()
    {
    }
}
