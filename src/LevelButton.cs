/*
 * On click, plays a sound and shakes the button's scale for 0.5 seconds, then adds a 0.5-second
 * interval.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {

	public void Click () {
        AudioManager.Instance.PlaySoundEffect("Sound/Common/levelbutton");
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOShakeScale(0.5f, 0.3f, 10, 90, true)).AppendInterval(0.5f);
	}

}
