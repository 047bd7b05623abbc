/*
 * Plays a three-page intro story, each page an Animator with its own background, caption and
 * narration clip, then loads the next scene through the Loading scene. index tracks the current
 * page. ClickSkip is both the skip button handler and the end of each page's timer coroutine, so a
 * manual skip and a timeout advance the same way. Each page shows the skip button only after a
 * delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class StoryManager : MonoBehaviour {

	public Animator story2_anim;
	public Animator story3_anim;
	public Animator story1_anim;

	public SpriteRenderer story2_bg, story3_bg, story1_bg, story1_bg2;
	public Text text;
	public GameObject skip;

	public AudioClip bgm;
	/// <summary>
	/// Current page, 1 to 3; reaching 4 ends the story.
	/// </summary>
	int index;

	/// <summary>
	/// Page 1 starts its timer, and pages 2 and 3 are hidden. The background sprites are assigned
	/// in ResManager callbacks, so each appears whenever its callback runs.
	/// </summary>
	void Start () {
		AudioManager.Instance.PlayBgMusic (bgm, true);
		StoryPage1 (true);
		StoryPage2 (false);
		StoryPage3 (false);
		index = 1;

		AudioManager.Instance.PlaySoundEffect ("ELVOTEC4008/Sound/OpenStory/open story1-1", 1, 0, true);
		skip.SetActive (false);
		ResManager.Instance.LoadSpriteFromStreamingAsset("ELVOTEC4008/Bg/story2_bg.png", x=>story2_bg.sprite = x);
		ResManager.Instance.LoadSpriteFromStreamingAsset("ELVOTEC4008/Bg/story3_bg.png", x=>story3_bg.sprite = x);
		ResManager.Instance.LoadSpriteFromStreamingAsset("ELVOTEC4008/Bg/story1_bg1.png", x=>story1_bg.sprite = x);
		ResManager.Instance.LoadSpriteFromStreamingAsset("ELVOTEC4008/Bg/story1_bg2.png", x=>story1_bg2.sprite = x);
	}
		


	public void ClickSkip()
	{
		// Stops the running page timer so that a manual skip and the pending automatic one cannot
		// both advance index.
		StopAllCoroutines ();
		AudioManager.Instance.PlaySoundEffect ("ELVOTEC4008/Sound/Common/shiny", 1, 0, true);
		skip.SetActive (false);
		// After page 1 index becomes 2, which shows page 2 and swaps backgrounds; after page 3 it
		// becomes 4 and the scene load starts.
		index = index + 1;

		switch (index) {
		case 2:
			// Stops the second page-1 clip that Story1Play started before page 2 narration begins.
			AudioManager.Instance.StopSoundEffect ("ELVOTEC4008/Sound/OpenStory/open story1-2");
			AudioManager.Instance.PlaySoundEffect ("ELVOTEC4008/Sound/OpenStory/open story2", 1, 0, true);
			StoryPage1 (false);
			StoryPage2 (true);
			StoryPage3 (false);
			story1_bg.gameObject.SetActive (false);
			story2_bg.gameObject.SetActive (true);
			break;
		case 3:
			AudioManager.Instance.StopSoundEffect ("ELVOTEC4008/Sound/OpenStory/open story2");
			AudioManager.Instance.PlaySoundEffect ("ELVOTEC4008/Sound/OpenStory/open story3", 1, 0, true);
			StoryPage1 (false);
			StoryPage2 (false);
			StoryPage3 (true);
			story2_bg.gameObject.SetActive (false);
			story3_bg.gameObject.SetActive (true);
			break;
		}

		if (index == 4) {
			AudioManager.Instance.StopSoundEffect ("ELVOTEC4008/Sound/OpenStory/open story3");
			StartCoroutine (LoadScene ());
		}
	}

	IEnumerator LoadScene()
	{
		yield return new WaitForSeconds (1);

		// Players with MaxAvailableId of at least 1 go to the map, the rest straight to the first
		// level. SCENE_NAME is set before the Loading scene is requested.
		if (GameData.Instance.MaxAvailableId >= 1) {
			LoadingManager.SCENE_NAME = GameConfigs.MAP_SCENE;
		} else {
			LoadingManager.SCENE_NAME = GameConfigs.LEVEL1_SCENE;
		}
		SceneManager.LoadSceneAsync (GameConfigs.LOADING_SCENE);
	}

	/// <summary>
	/// StoryPage1
	/// </summary>
	public void StoryPage1(bool play)
	{
		// start animation
		story1_anim.gameObject.SetActive (play);

		if (play) 
		{
			StartCoroutine (Story1Play ());
		}
	}

	/// <summary>
	/// Page 1 timeline: after 8 s the skip button, second clip, caption and animation start; 3 s
	/// later the second background shows; 5 s after that the page advances itself, 16 s in all.
	/// </summary>
	IEnumerator Story1Play()
	{
		yield return new WaitForSeconds (8);
		skip.SetActive (true);
		AudioManager.Instance.PlaySoundEffect ("ELVOTEC4008/Sound/OpenStory/open story1-2", 1, 0, true);
		text.text = "So, I obtained a Vampire Necklace from a witch, and the necklace will turn me into a normal human girl.";
		story1_anim.Play ("start");
		yield return new WaitForSeconds (3);

		story1_bg2.gameObject.SetActive (true);
		yield return new WaitForSeconds (5);
		ClickSkip ();
	}

	/// <summary>
	/// StoryPage2
	/// </summary>
	public void StoryPage2(bool play)
	{
		// start animation
		story2_anim.gameObject.SetActive (play);

		if (play) {
			
			text.text = "He is Mike. He is the first guy I met at school. We became friends! One day, Mike invited me into the school music room, and confessed his love to me.";
			story2_anim.Play ("start");
			StartCoroutine (ShowNextPage (10));
		}
	}

	/// <summary>
	/// StoryPage3
	/// </summary>
	public void StoryPage3(bool play)
	{
		// start animation
		story3_anim.gameObject.SetActive (play);

		if (play) {

			text.text = "Last Friday was my cheerleading competition. I couldn’t believe it, I won the title! Mike came to congratulate me, and invited me on a date with him again. I nodded and said yes! Today is our first date.";
			story3_anim.Play ("start");
			StartCoroutine (ShowNextPage (14));
		}
	}

	/// <summary>
	/// Shows the skip button after 5 s and advances once time seconds have passed in total. Page 2
	/// passes 10 and page 3 passes 14.
	/// </summary>
	IEnumerator ShowNextPage(float time)
	{
		yield return new WaitForSeconds (5);
		skip.SetActive (true);
		yield return new WaitForSeconds (time - 5);
		ClickSkip ();
	}

}
