/*
 * Click plays the button sound, then shakes this transform's scale for 0.5 s in a sequence padded
 * by a 0.5 s interval.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonScale : MonoBehaviour {

	public void Click()
	{
		AudioManager.Instance.PlaySoundEffect (SoundConfigs.Sound_Button , 1, 0, true);
		Sequence quence = DOTween.Sequence ();
		quence.Append (transform.transform.DOShakeScale (0.5f,0.3f,10,90,true)).AppendInterval (0.5f);
	}
}
