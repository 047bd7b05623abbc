/*
 * Persists across scene loads and, on Android or the macOS editor, answers the Escape key by
 * opening the exit variant of BackWindow. While that window is up, the MoreGameButton in the scene
 * is hidden, and it is shown again when the window closes.
 */
using UnityEngine;

public class GameKey : MonoBehaviour
{
    public MoreGameButton hideOne
    {
        get
        {
            // Searched again on every access; FindObjectOfType skips inactive objects, so this is
            // null while the button is hidden.
            return FindObjectOfType<MoreGameButton>();
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

	public virtual void Update()
	{
        // The Escape check is nested under this platform test, so other platforms ignore the key.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Kept for the close: once hidden, FindObjectOfType no longer finds it.
            MoreGameButton more = hideOne;
            var window = Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter, () =>
            {
                if(hideOne)
                    hideOne.gameObject.SetActive(false);
            }, null, () =>
            {
                if(more)
                    more.gameObject.SetActive(true);
            }, true);
            window.SetBgAndClick(BackType.ExitGame, string.Empty);
        }
    }
}
