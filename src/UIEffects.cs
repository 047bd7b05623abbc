/*
 * Effect is a base component whose show and disAppear do nothing, with helpers that run them after
 * a delay and events raised when they finish; UIEffect overrides both to slide a transform in and
 * out with DOTween. Every enabled Effect listens for one Messenger event, so a single DisAppearUI
 * call makes each listener with showDisAppearEffect set disappear after its own disappearDelay.
 * UIEffect computes a target and an offset start position in Start, moves the target to the start,
 * and slides it in after delay when autoShow is set.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

//============================ Effect ====================================
public class Effect : MonoBehaviour {

	public const string EVENT_UI_DISAPPEAR_EFFECT = "event_ui_disappear_effect";

	public event Action OnShowEnd;
	public event Action OnDisAppearEnd;

	public bool autoShow=true;
	public bool showDisAppearEffect=true;
	public Transform effectTarget;
	public float delay;
	public float disappearDelay;

	/// <summary>
	/// The subscription follows the enabled state, so disabled effects ignore DisAppearUI;
	/// overrides must call the base method to keep this.
	/// </summary>
	protected virtual void OnEnable () {
		Messenger.AddListener (EVENT_UI_DISAPPEAR_EFFECT, OnDisAppear);
	}

	protected virtual void OnDisable () {
		Messenger.RemoveListener (EVENT_UI_DISAPPEAR_EFFECT, OnDisAppear);
	}

	public static  void DisAppearUI()
	{
		Messenger.DispatchEvent (EVENT_UI_DISAPPEAR_EFFECT);
	}

	void OnDisAppear()
	{
		if (!showDisAppearEffect)
			return;

		delayDisAppear (disappearDelay);
	}

	protected virtual void Start () {
	}

	public virtual void show()
	{
	}

	/// <summary>
	/// Delays of 0.01 s or less call show at once; longer ones wait in a coroutine, which stops if
	/// the object is deactivated.
	/// </summary>
	public void delayShow(float time)
	{
		if (time > 0.01) {
			StartCoroutine (doDelayShow (time));
		} else {
			show ();
		}
	}


	IEnumerator doDelayShow(float time)
	{
		yield return new WaitForSeconds (time);
		show ();
	}

	public virtual void disAppear()
	{
	}

	public void delayDisAppear(float time)
	{
		if (time > 0.01) {
			StartCoroutine (doDelayDisAppear (time));
		} else {
			disAppear ();
		}
	}

	/// <summary>
	/// Subclasses call this from their tween completion to raise OnShowEnd; disAppearEnd does the
	/// same for OnDisAppearEnd.
	/// </summary>
	protected void showEnd()
	{
		if (OnShowEnd != null)
			OnShowEnd ();
	}



	IEnumerator doDelayDisAppear(float time)
	{
		yield return new WaitForSeconds (time);
		disAppear ();
	}

	protected void disAppearEnd()
	{
		if (OnDisAppearEnd != null)
			OnDisAppearEnd ();
	}

}


//============================ UI Effect ========================================
public class UIEffect : Effect {

	public enum DisAppearType
	{
		None,
		AppearPoint,
		OppositeAppearPoint
	}

	public enum AppearDirection
	{
		None,
		Left,
		Right,
		Center,
		Up
	}

	public enum TargetType
	{
		None,
		CURRENT,
		CENTER,
		TOP,
		BOTTOM,
		LEFT,
		RIGHT,
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	}


	/// <summary>
	/// appearOffset is the world distance between target and start for Left, Right and Up.
	/// </summary>
	public DisAppearType disAppearType = DisAppearType.AppearPoint;
	public AppearDirection appearDirection;
	public TargetType targetType;
	public Vector2 targetOffset = Vector2.zero;
	public float appearOffset = 1;
	public Ease easeShow= Ease.InBack;
	public Ease easeDisappear;
	public float tweenTime = 0.5f;
	public float tweenTimeDisappear = 0.5f;
	public bool disAppearAffterEffect = true;
	public bool showMoveBackEffect = false;

	/// <summary>
	/// Set once in Start and reused by show and disAppear; later changes to targetType or the
	/// offsets are not picked up.
	/// </summary>
	private Vector3 m_targetPos ;
	private Vector3 m_appearPos;

	protected Vector3 targetPos
	{
		get { return m_targetPos; }
	}
	protected Vector3 appearPos
	{
		get { return m_appearPos; }
	}



	/// <summary>
	/// effectTarget defaults to this transform. The target is computed before the move to the start
	/// position because getTargetPosition reads effectTarget.position.
	/// </summary>
	protected override void Start () {
		if (effectTarget == null) {
			effectTarget = transform;
		}
		m_targetPos = getTargetPosition ();
		m_appearPos = getAppearPosition (m_targetPos);
		effectTarget.position = m_appearPos;
		if (autoShow) {
			delayShow (delay);
		}
	}

	/// <summary>
	/// Target (2,1,0) with Left and appearOffset 1 starts at (1,1,0); None keeps the start equal to
	/// the target, so the slide covers no distance.
	/// </summary>
	Vector3 getAppearPosition(Vector3 targetPos)
	{
		Vector3 appearPos = targetPos;
		switch (appearDirection) {
		case AppearDirection.Left:
			appearPos.x = targetPos.x - appearOffset;
			break;
		case AppearDirection.Right:
			appearPos.x = targetPos.x + appearOffset;
			break;
		// Center starts at world x 0, y 0, keeping the target's z and ignoring appearOffset.
		case AppearDirection.Center:
			appearPos.x = 0;
			appearPos.y = 0;
			break;
		case AppearDirection.Up:
			appearPos.y = targetPos.y + appearOffset;
			break;
		}
		return appearPos;
	}

	Vector3 getTargetPosition() {
		Vector3 tempTargetPos = effectTarget.position;
		switch (targetType) {
		case TargetType.CURRENT:
			tempTargetPos = effectTarget.position;
			break;
		case TargetType.CENTER:
			tempTargetPos = Native2dScreenUtil.GetScreenCenter ();
			break;
		case TargetType.TOP:
			tempTargetPos = Native2dScreenUtil.GetScreenTopCenter ();
			break;
		case TargetType.BOTTOM:
			tempTargetPos = Native2dScreenUtil.GetScreenBottomCenter ();
			break;
		case TargetType.LEFT:
			tempTargetPos = Native2dScreenUtil.GetScreenMiddleLeft ();
			break;
		case TargetType.RIGHT:
			tempTargetPos = Native2dScreenUtil.GetScreenMiddleRight ();
			break;
		case TargetType.TOP_LEFT:
			tempTargetPos = Native2dScreenUtil.GetScreenTopLeft ();
			break;
		case TargetType.TOP_RIGHT:
			tempTargetPos = Native2dScreenUtil.GetScreenTopRight ();
			break;
		case TargetType.BOTTOM_LEFT:
			tempTargetPos = Native2dScreenUtil.GetScreenBottomLeft ();
			break;
		case TargetType.BOTTOM_RIGHT:
			tempTargetPos = Native2dScreenUtil.GetScreenBottomRight ();
			break;
		}

		// targetOffset is scaled by the parent's local scale: offset (1,0) under a parent scaled
		// 0.5 shifts x by 0.5. With no parent it is used as is.
		float scale_w = 1;
		float scale_h = 1;
		if (transform.parent) {
			scale_w = transform.parent.localScale.x;
			scale_h = transform.parent.localScale.y;
		}
		tempTargetPos.x += targetOffset.x * scale_w ;
		tempTargetPos.y += targetOffset.y * scale_h;

		// The effect target's own z is kept, so the screen helpers never change depth.
		tempTargetPos.z = effectTarget.position.z;
		return tempTargetPos;
	}

	public override void show() {
		if (showMoveBackEffect) {
			Vector3 moveBackVec = m_targetPos;
			Vector3 directVect = m_targetPos - m_appearPos;
			// Overshoot is 10% of the travel past the target: moving from (0,0) to (10,0) goes to
			// (11,0), then back in 0.1 s. easeShow applies only to the first move.
			moveBackVec = m_targetPos + new Vector3 (directVect.x * 0.1f, directVect.y * 0.1f, 0);

			Sequence seq = DOTween.Sequence ();
			seq.Append (effectTarget.DOMove (m_targetPos, tweenTime).SetEase (easeShow)); 
			seq.Append (effectTarget.DOMove (moveBackVec, 0.2f));
			seq.Append (effectTarget.DOMove (m_targetPos, 0.1f));
			seq.Play ().OnComplete (() => {
				showEnd ();
			});
		} else {
			effectTarget.DOMove (m_targetPos, tweenTime).OnComplete (() => {
				showEnd ();
			});
		}
	}


	public override void disAppear()
	{
		Vector3 disAppearTarget = getDisAppearPosition (m_appearPos , m_targetPos);
		effectTarget.DOMove (disAppearTarget, tweenTimeDisappear).SetEase (easeDisappear).OnComplete (()=> {
			// Deactivating the target also fires OnDisable, removing the Messenger listener when
			// this component is on that object.
			if (disAppearAffterEffect) {
				effectTarget.gameObject.SetActive (false);
			}
			disAppearEnd ();
		});
	}

	/// <summary>
	/// AppearPoint returns to the start; OppositeAppearPoint continues past the target by the same
	/// travel, so start (0,0) and target (3,0) give (6,0); None stays in place.
	/// </summary>
	Vector3 getDisAppearPosition(Vector3 appearPos , Vector3 targetPos)
	{
		Vector3 disAppPos = effectTarget.position;

		switch (disAppearType) {
		case DisAppearType.AppearPoint:
			disAppPos = appearPos;
			break;
		case DisAppearType.OppositeAppearPoint:
			Vector3 vec = targetPos - appearPos;
			disAppPos = targetPos + vec;
			break;
		}

		return disAppPos;
	}



}
