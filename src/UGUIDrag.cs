using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Drags a UI object with the pointer. While dragging it reports the 2D colliders under
/// triggerPos to its own GameObject by message; on release it can tween back to where it was
/// picked up.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform dragTarget;
    public Transform triggerPos;
    public bool canDrag = true;
    public bool releaseAutoBack = true;
    public bool sendHoverEvent;
    public string onHoverMethodName;
    public string onHoverOutMethodName;

    public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;
    public event Action<UGUIDrag, PointerEventData> OnDragAction;
    public event Action<UGUIDrag, PointerEventData> OnEndDragAction;
    public event Action<UGUIDrag> OnTweenOverAction;

    /// <summary>
    /// Asked before a drag starts; BaseTool answers for its tool.
    /// </summary>
    public Func<bool> canDragCheck;

    private bool m_isDragging;
    // False once BackPosition or BackImmediate has taken the target back during the drag.
    private bool m_isFollowing;
    private bool m_isHovering;
    private Vector3 m_startPos;
    private Tween m_backTween;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!canDrag || (canDragCheck != null && !canDragCheck()))
        {
            return;
        }

        if (dragTarget == null)
        {
            dragTarget = transform;
        }
        if (triggerPos == null)
        {
            triggerPos = dragTarget;
        }

        // Caught on its way back, the target keeps the home it was going to.
        if (m_backTween != null)
        {
            m_backTween.Kill();
            m_backTween = null;
        }
        else
        {
            m_startPos = dragTarget.localPosition;
        }

        m_isDragging = true;
        m_isFollowing = true;
        m_isHovering = false;
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_isFollowing)
        {
            return;
        }

        Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
        pos.z = dragTarget.position.z;
        dragTarget.position = pos;

        if (OnDragAction != null)
        {
            OnDragAction(this, eventData);
        }

        // The drag action may already have sent the target back.
        if (sendHoverEvent && m_isFollowing)
        {
            Collider2D[] hits = HoverColliders(triggerPos.position, dragTarget);
            if (hits.Length > 0)
            {
                m_isHovering = true;
                gameObject.SendMessage(onHoverMethodName, hits);
            }
            else if (m_isHovering)
            {
                m_isHovering = false;
                gameObject.SendMessage(onHoverOutMethodName);
            }
        }
    }

    /// <summary>
    /// Raises the end action even when the target was sent back during the drag; goes back home
    /// only if it was still following and releaseAutoBack is set.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!m_isDragging)
        {
            return;
        }

        m_isDragging = false;
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this, eventData);
        }

        if (m_isFollowing && releaseAutoBack)
        {
            BackPosition();
        }
        m_isFollowing = false;
    }

    /// <summary>
    /// Stops following and tweens the target back to where it was picked up, then raises
    /// OnTweenOverAction.
    /// </summary>
    public void BackPosition()
    {
        m_isFollowing = false;
        if (m_backTween != null)
        {
            m_backTween.Kill();
        }
        m_backTween = dragTarget.DOLocalMove(m_startPos, 0.5f).OnComplete(() =>
        {
            m_backTween = null;
            if (OnTweenOverAction != null)
            {
                OnTweenOverAction(this);
            }
        });
    }

    /// <summary>
    /// Stops following and puts the target back at once; OnTweenOverAction is raised as for a
    /// finished tween.
    /// </summary>
    public void BackImmediate()
    {
        m_isFollowing = false;
        if (m_backTween != null)
        {
            m_backTween.Kill();
            m_backTween = null;
        }
        dragTarget.localPosition = m_startPos;
        if (OnTweenOverAction != null)
        {
            OnTweenOverAction(this);
        }
    }

    /// <summary>
    /// The enabled 2D colliders at point, leaving out those of own and its children.
    /// </summary>
    internal static Collider2D[] HoverColliders(Vector2 point, Transform own)
    {
        Collider2D[] owned = own.GetComponentsInChildren<Collider2D>();
        List<Collider2D> hits = new List<Collider2D>();
        foreach (Collider2D col in Physics2D.OverlapPointAll(point))
        {
            if (col.enabled && Array.IndexOf(owned, col) < 0)
            {
                hits.Add(col);
            }
        }
        return hits.ToArray();
    }
}
