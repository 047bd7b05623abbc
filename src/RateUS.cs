/*
 * A rate prompt with three buttons that each play a click sound and close the window. why opens
 * the RateUs2 window, which is also a RateUS; rateUs asks PluginManager to start rating; no only
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUS : PopWindow {
	public Button why;
	public Button rateUs;
	public Button no;

	public override void Start ()
	{
		why.onClick.AddListener (() => {
            AudioManager.Instance.PlaySoundEffect("MIVABEX/Sound/UI/button", 1, 0, true);
			Close ();
            PopWindowMgr.Instance.Open<RateUS>("RateUs2", WindowAnimationType.ScaleFromCenter, () => { }, null, () => { }, true);
		});
		rateUs.onClick.AddListener (() => {
            AudioManager.Instance.PlaySoundEffect("MIVABEX/Sound/UI/button", 1, 0, true);
            PluginManager.Instance.RateUs();
			Close ();
		});
		no.onClick.AddListener (() => {
            AudioManager.Instance.PlaySoundEffect("MIVABEX/Sound/UI/button", 1,0,true);
 			Close ();
		});
	}
}
