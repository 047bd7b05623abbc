/*
 * Types out a preview sentence one character per 0.035 seconds with a typing sound. After that it
 * unlocks level 7 and goes to the Map scene through the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections;

public class PreViewManager : MonoBehaviour {

    public Text text;
    private string word;
    private int endPos = 0;
    private float time;
    
    private void Start()
    {
        time = 0;
        endPos = 0;
        word = "Does Rebecca believe Mike? What will be happen between the both of them in the future?";
        AudioManager.Instance.PlayMusic("BHUG4008/Sound/Common/typing");
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level7/preview");
}
    void Update()
    {
        time += Time.deltaTime;
        if (time > 0.035f)
        {
            endPos++;
            // The first tick after the whole string is shown starts LoadScene.
            if (endPos == word.Length + 1)
            {
                StartCoroutine(LoadScene());
                AudioManager.Instance.StopMusicByPath("BHUG4008/Sound/Common/typing");
            }
            else if (endPos <= word.Length)
            {
                text.text = word.Substring(0, endPos);
            }
            // The timer resets to zero instead of subtracting, so at most one character is added
            // per frame, even after a long frame.
            time = 0;
        }
    }

    private IEnumerator LoadScene()
    {
        // The max level is saved before the one-second pause; then the Map target is stored and
        // the Loading scene opened.
        Singleton<GameManager>.Instance.SetMaxLevel(7);
        yield return new WaitForSeconds(1f);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        LoadingManager.SCENE_NAME = "Map";
        SceneManager.LoadScene("Loading");
    }
}
