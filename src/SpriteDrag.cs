using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Drags a world sprite with the mouse: a press on its own collider picks it up, it follows the
/// mouse while the button is held, and on release it can tween back to where it was picked up.
/// Hover is reported by message as in UGUIDrag.
/// </summary>
public class SpriteDrag : MonoBehaviour
{
    public Transform dragTarget;
    /// <summary>
    /// Off for sprites that stay where they are dropped, such as the wall stickers.
    /// </summary>
    public bool releaseAutoBack = true;
    public bool sendHoverEvent;
    public string onHoverMethodName;
    public string onHoverOutMethodName;

    public event Action<SpriteDrag> OnBeginDragAction;
    public event Action<SpriteDrag> OnEndDragAction;
    public event Action<SpriteDrag> OnTweenBackAction;

    private bool m_isDragging;
    private bool m_isHovering;
    private Vector3 m_startPos;
    private Tween m_backTween;

    void Update()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (!m_isDragging)
        {
            Collider2D col = GetComponent<Collider2D>();
            if (Input.GetMouseButtonDown(0) && col && col.enabled && col.OverlapPoint(pos))
            {
                BeginDrag();
            }
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            EndDrag();
            return;
        }

        pos.z = dragTarget.position.z;
        dragTarget.position = pos;

        if (sendHoverEvent)
        {
            Collider2D[] hits = UGUIDrag.HoverColliders(dragTarget.position, dragTarget);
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

    void BeginDrag()
    {
        if (dragTarget == null)
        {
            dragTarget = transform;
        }

        // Caught on its way back, the sprite keeps the home it was going to.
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
        m_isHovering = false;
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this);
        }
    }

    void EndDrag()
    {
        m_isDragging = false;
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this);
        }

        if (releaseAutoBack)
        {
            m_backTween = dragTarget.DOLocalMove(m_startPos, 0.5f).OnComplete(() =>
            {
                m_backTween = null;
                if (OnTweenBackAction != null)
                {
                    OnTweenBackAction(this);
                }
            });
        }
    }
}
