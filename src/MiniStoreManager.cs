/*
 * A small purchase popup that offers the levels pack, the full bundle, a link to the full Store
 * window and a rewarded ad. A successful purchase closes it through CloseWindow, and a finished
 * reward ad saves a timed unlock for the LockIcon that was last clicked. All button handlers are
 * wired in Start, and a DOTween sequence shakes the free button until OnDestroy kills it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MiniStoreManager : PopWindow {
	public Image given;
	public Button getFree;
	public Button store;
	public Button close;
	public Button full;
	public Image bg;

	[HideInInspector]
	public string m_IapPackKey;
	private Sequence m_shake;

	public override void Start() {
		base.Start();

        PluginManager.Instance.OnPurchaseSuccessEvent += CloseWindow;

		ResManager.Instance.LoadSpriteFromStreamingAsset ("MIVABEX/PopBg/MiniStore_bg.png", (obj) => bg.sprite = obj, new Vector2(0.5f, 0.5f));

		// This is the key that the given button passes to IapManager.BuyItems; Start assigns it
		// here, so any value set earlier is overwritten.
		m_IapPackKey = "IAPID_LEVELS";
		given.GetComponent<Button>().onClick.AddListener(() => {
            AudioManager.Instance.PlaySoundEffect("MIVABEX/Sound/UI/button36", 1, 0, true);
            IapManager.instance.BuyItems(m_IapPackKey);
		});

		full.onClick.AddListener(() => {
            AudioManager.Instance.PlaySoundEffect("MIVABEX/Sound/UI/button36", 1, 0, true);
            Debug.Log("bug all");
            IapManager.instance.BuyAll();
		});
		close.onClick.AddListener(() => {
			Close();
		});
		store.onClick.AddListener(() => {
			Close();
            AudioManager.Instance.PlaySoundEffect("MIVABEX/Sound/UI/button36", 1, 0,true);
            PopWindowMgr.Instance.Open<StoreManager>("Store", WindowAnimationType.ScaleFromCenter);
		});
		getFree.onClick.AddListener(() => {
                bool success = PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady();
                if (success)
                {
                    // The reward handlers are attached only when the show call reports success.
                    // They stay on PluginManager after this window closes and are removed by
                    // RemoveAllVideoListeners when a reward arrives or a video ad is removed.
                    PluginManager.Instance.OnAdsRewardHandler += OnAdsRewardHandler;
                    PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemovedHandler;
                }
                Close();
        });
		m_shake = DOTween.Sequence();
		// Shakes the free button for 0.5 s after a 1 s delay, then pauses 0.5 s; a loop count of
		// -1 repeats this without end.
		m_shake.Append(getFree.gameObject.GetComponent<RectTransform>().DOShakeScale (0.5f, 0.13f, 10, 90, true).SetDelay(1f)).
				AppendInterval(0.5f).SetLoops(-1);
	}

	void OnDestroy() {
		PluginManager.Instance.OnPurchaseSuccessEvent -= CloseWindow;
		m_shake.Kill();
	}

	public void CloseWindow(string s = "") {
        PluginManager.Instance.OnPurchaseSuccessEvent -= CloseWindow;
		Close();
	}

	void OnAdsRewardHandler(string itemName, int amount, bool isSkipped) {
		RemoveAllVideoListeners();
		// Stores the current tick count under that icon's id, which GetSideIconUnlockStatus treats
		// as unlocked for the next 24 hours.
		UnlockManager.instance.SaveSideIconUnlock(LockIcon.CurrentClickItem);
		Close();
	}

	void OnAdsRemovedHandler(AdType adType) {
		if (adType == AdType.Video) {
			RemoveAllVideoListeners();
		}
	}

	void RemoveAllVideoListeners() {
		PluginManager.Instance.OnAdsRewardHandler -= OnAdsRewardHandler;
		PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
	}

	protected override void OnOpened ()
	{
		Sequence seq = DOTween.Sequence();
		seq.Append(given.rectTransform.DOScale(Vector2.one, 0.3f)).
			Append(store.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f));
	}

	protected virtual void OnNetUnavailable() {
	}

	protected virtual void OnNetUnavailableFree() {
	}
}
