/*
 * Loading screen that loads saved data in Start and sets the level click state from
 * MaxAvailableId. It then waits delay seconds and loads SCENE_NAME in one of three ways. It loads
 * directly when HomeTOMap is set or in the Windows editor. On iOS it loads after calling LoadAds.
 * On any other platform the load runs inside the callback given to AdBlocker.ShowInterstitialAds.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class LoadingManager : MonoBehaviour
{
	public static string SCENE_NAME = "HomePage";
	public static float delay = 4.0f;
	private AsyncOperation op;

	void Start()
	{
		GameData.Instance.loadDatas();
		Singleton<GameManager>.Instance.SetLevelClickState(GameData.Instance.MaxAvailableId);
		StartCoroutine (LoadSceneWithDelay ());

	}

	IEnumerator LoadSceneWithDelay()
	{
        
		yield return new WaitForSeconds (delay);
		// HomeTOMap and the Windows editor skip every ad path and load at once.
		if (Singleton<GameManager>.Instance.HomeTOMap || Application.platform == RuntimePlatform.WindowsEditor) {
			SceneManager.LoadSceneAsync(SCENE_NAME);
		} else {
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Debug.Log ("IOS");
				LoadAds ();
				SceneManager.LoadSceneAsync (SCENE_NAME);
			} else {
				Debug.Log ("Andriod");
				StartCoroutine(RemoveLoading());
			}
		}
	}
	public void LoadAds(){
		if (!PluginManager.Instance.IsAdRemovedByIAP) {
			// This object is destroyed at once when ads are removed by purchase or ShowAd reports
			// failure. Otherwise destruction waits for OnAdsWillRemoveHandler.
			bool success = PluginManager.Instance.adsPlugin.ShowAd (2722);
			if (success) {
				Action<AdType> callback = null;
				// The handler unsubscribes itself only when the reported type, cast to int, equals
				// 2722. It destroys this loading object on every call it receives.
				callback = (adType) => {
					if ((int)adType == 2722) {
						PluginManager.Instance.OnAdsWillRemoveHandler -= callback;
					}
					Debug.Log ("Destory Gameobj");
					UnityEngine.Object.Destroy (gameObject);
				};
				PluginManager.Instance.OnAdsWillRemoveHandler += callback;
			} else {
				UnityEngine.Object.Destroy (gameObject);
			}
		} else {
			UnityEngine.Object.Destroy (gameObject);
		}
	}
	IEnumerator RemoveLoading() {
		yield return new WaitForEndOfFrame ();
		AdBlocker.ShowInterstitialAds(()=>{
			Debug.Log("LoadNext");
			SceneManager.LoadSceneAsync(SCENE_NAME);
		}, false);	
	}
}
