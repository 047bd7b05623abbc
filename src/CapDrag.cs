/*
 * When the dragged tool hovers any collider, the tool tweens to a fixed spot and plays the cap
 * animation once. On completion it returns, finishes the step and disables the first hovered
 * collider.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using Spine;

public class CapDrag : CollisionTriggerTool
{

    public SkeletonGraphic cap_anim;


    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);

        if (hoverObjs.Length > 0)
        {
            removeIndicators();
            m_drag.enabled = false;
            m_drag.releaseAutoBack = false;
            transform.DOLocalMove(new Vector3(47, -80, 1f), 1).OnComplete(delegate ()
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level7/drink");
                cap_anim.AnimationState.SetAnimation(0, "animation", false).Complete += delegate (TrackEntry x)
                {
                    m_drag.releaseAutoBack = true;
                    m_drag.BackPosition();
                    finishTool();
                    hoverObjs[0].enabled = false;
                };
            });
        }
    }
}
