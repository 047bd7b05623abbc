/*
 * Runs the launch screen. A transform pulses, the studio screen event is sent, and loading waits
 * for the plugin's network-check callback. On iPhone it waits four seconds, shows a small native
 * ad and starts loading HomePage. Elsewhere it waits one second, shows an interstitial and loads
 * HomePage in its callback. ShowAds destroys this object at once when ads are removed or none
 * loaded, or else when the small native ad is removed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LauchManager : MonoBehaviour {
	public Transform anim;
	void Start(){
		// Scales to 1.2 over one second and back, repeating without end (-1 loops, yoyo).
		anim.DOScale (1.2f, 1).SetLoops (-1,LoopType.Yoyo);
		EventHelper.sendScreenEvent ("comb1.0_studio",false);
		// Loading starts only when the plugin invokes this callback; its string argument is not
		// read.
		PluginManager.Instance.AddNetworkCheckCallBack((string obj)=>{
			Debug.Log("Start");
			StartCoroutine(Load());
		});
	}

	IEnumerator Load(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			yield return new WaitForSeconds (4);
			ShowAds ();
			// The scene load starts right after the ad is requested and does not wait for the ad
			// to close.
			SceneManager.LoadSceneAsync ("HomePage");

		} else {
			yield return new WaitForSeconds (1);
			AdBlocker.ShowInterstitialAds (()=>{
				SceneManager.LoadSceneAsync ("HomePage");
			},false);
		}
	}

	public void  ShowAds()
	{
		bool isAdLoaded;
		if (!PluginManager.Instance.IsAdRemovedByIAP)
		{
			isAdLoaded = PluginManager.Instance.adsPlugin.ShowAd(NativeAdsPanel.SmallNativeAdPriority);
			if (isAdLoaded)
			{
				Action<AdType> callback = null;
				// Declared before assignment so the lambda can refer to itself to unsubscribe;
				// other ad types leave it registered.
				callback = adType =>
				{
					if (adType == NativeAdsPanel.SmallNativeAdPriority)
					{
						// Unregister callback
						PluginManager.Instance.OnAdsWillRemoveHandler -= callback; // unregister callback
						Debug.Log("Destory Gameobj");
						Destroy(gameObject);
					}
				};
				PluginManager.Instance.OnAdsWillRemoveHandler += callback;
			}
			//If ads does not load, remove ads panel immediatly
			else
			{ 
				Destroy(gameObject);
			}
		}
		//No Ads
		else
		{
			Destroy(gameObject);
		}
	}
}
