/*
 * A confirmation popup whose background image and Yes action are chosen by a BackType: quitting
 * the app, loading the home page or the map through the Loading scene, resetting the game, or
 * resetting an attached EyeWindow. Each background is loaded asynchronously from streaming assets
 * and assigned when its callback fires, and No just closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public enum BackType {
	ExitGame,
	Home,
	Map,
	Reset,
	ClearEye
}

public class BackWindow : PopWindow {
	public SpriteRenderer bg;
	public Button yes;
	public Button no;

	[HideInInspector]
	public EyeWindow eye;

	/// <summary>
	/// Wires both buttons for the chosen type; levelname is not read. For ClearEye, SetEyeWindow
	/// must be called first, because the Yes handler calls Reset on eye.
	/// </summary>
	public void SetBgAndClick(BackType type, string levelname="") {
		string url = string.Empty;
		switch(type) {
		case BackType.ExitGame:
			ResManager.Instance.LoadSpriteFromStreamingAsset("MIVABEX/PopBg/LeaveTheGame.png", (obj) => bg.sprite = obj, new Vector2(0.5f, 0.5f));
			yes.onClick.AddListener(() => {
				Application.Quit();
				Close();
			});
			break;
		case BackType.Home:
			ResManager.Instance.LoadSpriteFromStreamingAsset("MIVABEX/PopBg/BackToHomePpage.png", (obj) => bg.sprite = obj, new Vector2(0.5f, 0.5f));
			yes.onClick.AddListener(() => {
				Singleton<GameManager>.Instance.HomeTOMap = true;
				// The target scene name and delay go into static fields on LoadingManager before
				// the Loading scene is requested, instead of being passed to the load call.
				LoadingManager.SCENE_NAME = "HomePage";
				LoadingManager.delay = 1f;
				SceneManager.LoadSceneAsync("Loading");
				Close();
			});
			break;
		case BackType.Map:
			ResManager.Instance.LoadSpriteFromStreamingAsset("MIVABEX/PopBg/ReturnToMap.png", (obj) => bg.sprite = obj, new Vector2(0.5f, 0.5f));
			yes.onClick.AddListener(() => {
				Singleton<GameManager>.Instance.HomeTOMap = false;
				LoadingManager.SCENE_NAME = "Map";
				SceneManager.LoadSceneAsync("Loading");
				Close();
			});
			break;
		case BackType.Reset:
			ResManager.Instance.LoadSpriteFromStreamingAsset("MIVABEX/PopBg/ResetTheGame.png", (obj) => bg.sprite = obj, new Vector2(0.5f, 0.5f));
			yes.onClick.AddListener(() => {
                Singleton<GameManager>.Instance.Reset();
				Close();
			});
			break;
		case BackType.ClearEye:
			ResManager.Instance.LoadSpriteFromStreamingAsset("MIVABEX/PopBg/Delete.png", (obj) => bg.sprite = obj, new Vector2(0.5f, 0.5f));
			yes.onClick.AddListener(() => {
				eye.Reset();
				Close();
			});
			break;
		}

		no.onClick.AddListener(
			() => {
				Close();
		});
	}

	public void SetEyeWindow(EyeWindow win) {
		eye = win;
	}
}
