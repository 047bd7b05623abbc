/*
 * A UIEffect subclass sets its settings in Awake and starts its mask fully transparent. show fades
 * the mask to half opacity while the target moves to its position with an overshoot. disAppear
 * fades the mask out, shrinks the target to zero and then destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ViewEffect : UIEffect {

	public Image mask;

	/// <summary>
	/// Awake runs before the base Start, so the base sees these settings when it starts.
	/// </summary>
	void Awake(){
		autoShow = false;
		disAppearAffterEffect = false;
		appearDirection = AppearDirection.Up;
		targetType = TargetType.CURRENT;
		appearOffset = 9;	
		tweenTime = 0.8f;
	}

	protected override void Start(){
		base.Start ();
		if (mask != null) {
			Color c = mask.color;
			c.a = 0;
			mask.color = c;
		}
	}

	public override void show (){
		if (mask != null)
			mask.DOFade (0.5f, 0.25f);
		effectTarget.DOMove (targetPos, tweenTime).SetEase(Ease.OutBack).OnComplete(() => {
			showEnd ();
		});
	}

	public override void disAppear(){
		if (mask != null)
			mask.DOFade (0f, 0.25f);
		// The object is destroyed only after the shrink finishes and disAppearEnd has run.
		effectTarget.DOScale(Vector3.zero,0.3f).SetEase(Ease.InBack).OnComplete(() => {
			disAppearEnd();
			Destroy(gameObject);
		});
	}
}
