/*
 * Makeup drag tool that acts once it hovers over at least one collider. Eye, mouth and
 * hair-colouring tools stop dragging and tween through four points. They then return to their
 * start, get dragging back, and run PaintEvent for their type. The necklace tool skips the tween:
 * it sets the necklace and finishes the tool at once.
 */
using UnityEngine;
using DG.Tweening;

public class FacePaintTool : CollisionTriggerTool
{
    public enum FaceType { Eye, Mouth, HairColoring, Necklace }
    /// <summary>
    /// Needs at least four points, visited 0 to 3 at 0.4 s each, so the sequence lasts 1.6 s.
    /// </summary>
    public Transform[] trans;
    public FaceType type;
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            if (type != FaceType.Necklace)
            {
                // Dragging and auto-return are turned off so that only the tween moves the tool
                // until OnComplete gives them back.
                m_drag.releaseAutoBack = false;
                m_drag.enabled = false;
                m_drag.canDrag = false;
                Sequence eyeToolTween = DOTween.Sequence();
                eyeToolTween.Append(transform.DOMove(trans[0].position, 0.4f));
                eyeToolTween.Append(transform.DOMove(trans[1].position, 0.4f));
                eyeToolTween.Append(transform.DOMove(trans[2].position, 0.4f));
                eyeToolTween.Append(transform.DOMove(trans[3].position, 0.4f)).OnComplete(() =>
                {
                    m_drag.BackPosition();
                    m_drag.releaseAutoBack = true;
                    m_drag.enabled = true;
                    m_drag.canDrag = true;
                    PaintEvent();
                    m_drag.BackPosition();
                    removeIndicators();
                });
            }
            else
            {
                // Only the necklace path calls finishTool in this class.
                MakeUpUI.Instance.role.SetNecklace();
                m_drag.BackPosition();
                removeIndicators();
                finishTool();
            }
        }
    }

    /// <summary>
    /// Eye opens EyeWindow. Mouth and hair colouring set a role state, swap in the named second
    /// tool set, and hide the tool plate. Necklace takes no action here.
    /// </summary>
    void PaintEvent()
    {
        switch (type)
        {
            case FaceType.Eye:
                Singleton<PopWindowMgr>.Instance.Open<EyeWindow>("EyeWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case FaceType.Mouth:
                MakeUpUI.Instance.role.SetMouth(1);
                MakeUpUI.Instance.secondTool.popTools();
                MakeUpUI.Instance.secondTool.ShowSecondTool("Mouth");
                MakeUpUI.Instance.toolsPlate.hideTools(0);
                break;

            case FaceType.HairColoring:
                MakeUpUI.Instance.secondTool.popTools();
                MakeUpUI.Instance.secondTool.ShowSecondTool("HairColor");
                MakeUpUI.Instance.toolsPlate.hideTools(0);
                MakeUpUI.Instance.role.hairColorSlot.displayIndex = 0;
                break;
            default:
                break;
        }
    }
}
