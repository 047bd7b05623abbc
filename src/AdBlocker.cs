using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen overlay shown while an ad loads; at most one instance exists, held in Instance.
/// </summary>
public class AdBlocker : MonoBehaviour {

	public static AdBlocker Instance;

	private void DestroyThis()
	{
		Destroy (gameObject);
		// Cleared here so ShowLoading and RemoveLoading see no overlay once it is gone.
		Instance = null;
	}

	public void DestroyDelay(float t)
	{
		Invoke ("DestroyThis", t);
	}

	/// <summary>
	/// Any existing overlay is destroyed first so a new one never stacks on an old one.
	/// </summary>
	public static void ShowLoading()
	{
		if (Instance != null) {
			Instance.DestroyThis ();
		}

		GameObject prefab = Resources.Load<GameObject> ("ELVOTEC4008/Prefab/AdBlocker");
		Instance =  Instantiate (prefab).GetComponent<AdBlocker> ();
	}

	public static void RemoveLoading()
	{
		if (Instance != null) { 
			Debug.Log ("Remove");
			Image img = Instance.GetComponentInChildren<Image> ();
			if(img && img.sprite!= null)
			{
				// With a visible image the overlay fades out first, then is destroyed.
				img.DOFade (0, 0.3f).SetDelay (0.3f);
				Instance.DestroyDelay (0.6f);
			}
			else
				Instance.DestroyThis ();
		}
	}

	/// <summary>
	/// Shows the interstitial ads.
	/// </summary>
	/// <returns><c>true</c>, if interstitial ads was shown, <c>false</c> otherwise.</returns>
	/// <param name="isResume">If set to <c>true</c> is resume, call RemoveLoading after success</param>
	/// <param name="afterAds">After ads.</param>
	public static bool ShowInterstitialAds(System.Action afterAds, bool isResume = false)
	{
		ShowLoading ();
		bool isSuccess = false;
		// Players who bought ad removal skip the ad but still get afterAds called at once.
		if (!PluginManager.Instance.IsAdRemovedByIAP) {
			isSuccess = PluginManager.Instance.adsPlugin.ShowAd (AdType.INTERSTITIAL);
			Debug.Log ("IsSuccess" + isSuccess);
			if (isSuccess) {
				Debug.Log ("Success");

				System.Action<AdType> callback = null;
				// The handler removes itself after the first interstitial close, so afterAds runs
				// once per shown ad.
				callback = (adType) => {
					if (adType == AdType.INTERSTITIAL) {
						// Without isResume the overlay is left up after the ad, for the caller to
						// remove.
						if(isResume)
							RemoveLoading ();
						
						if (afterAds != null)
							afterAds.Invoke ();
						
						Debug.Log ("Remove");
						PluginManager.Instance.OnAdsWillRemoveHandler -= callback;
					}
				};

				PluginManager.Instance.OnAdsWillRemoveHandler += callback;
			} else {
				RemoveLoading ();
				if (afterAds != null)
					afterAds.Invoke ();
			}
		} else { 
			RemoveLoading ();
			if (afterAds != null)
				afterAds.Invoke ();
		}
		return isSuccess;
	}
}
