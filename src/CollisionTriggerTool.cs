/*
 * Wraps a BaseTool drag so that everything it sets up when a drag begins is undone when the drag
 * ends. At drag begin it starts particles, sounds and dragging tips, hides the shadow and rest
 * tips, swaps in usedSprite and enables the colliders in cols. While a drag runs, UGUIDrag calls
 * the named hover methods, and a touch on a collider in cols fires onHover. m_isSendedHover is set
 * by hovers and cleared when the drag tween ends or the tool is disabled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// UI drag tool that toggles particles, tips, shadow, colliders and sounds around a drag, and
/// raises hover when a collider in cols is touched. The UI twin of SpriteCollisionTriggerTool.
/// </summary>
public class CollisionTriggerTool : BaseTool
{
    [SerializeField]
    protected UnityEvent m_onHover = new UnityEvent();

    [SerializeField]
    protected UnityEvent m_onBeginDrag = new UnityEvent();

    [SerializeField]
    protected UnityEvent m_onEndDrag = new UnityEvent();

    public Sprite usedSprite;
    public GameObject shadow;
    public Collider2D[] cols = new Collider2D[0];
    public bool sendHoverOnce;

    /// <summary>
    /// Set by a matched hover. With sendHoverOnce it blocks further hovers until OnTweenOver or
    /// OnDisable clears it.
    /// </summary>
    protected bool m_isSendedHover;
    public string beginDragSoundPath = null;
    public string draggingSoundPath = null;
    public string hoverSoundPath = null;
    public string endDragSoundPath = null;
    public string startDragSoundTipPath = null;
    public ParticleSystem dragingParticle;
    public Transform tips;
    public Transform draggingTips;

    public UnityEvent onHover
    {
        get { return m_onHover; }
    }

    public UnityEvent onBeginDrag
    {
        get { return m_onBeginDrag; }
    }

    public UnityEvent onEndDrag
    {
        get { return m_onEndDrag; }
    }

    protected override void Start()
    {
        base.Start();
        m_drag.sendHoverEvent = true;
        // These strings must match the hover method names below.
        m_drag.onHoverMethodName = "OnToolHover";
        m_drag.onHoverOutMethodName = "OnToolHoverOut";
        // When the drag reports its tween over, OnTweenOver hides the dragging tips, shows the
        // shadow again and rearms the hover.
        m_drag.OnTweenOverAction += OnTweenOver;
    }

    void OnTweenOver(UGUIDrag drag)
    {
        if (draggingTips)
        {
            draggingTips.gameObject.SetActive(false);
        }

        if (shadow)
        {
            shadow.SetActive(true);
        }

        m_isSendedHover = false;
    }

    /// <summary>
    /// The sendHoverOnce check runs only once, at the start of the call. The break leaves only the
    /// inner loop, so each touched collider in cols plays the hover sound and invokes onHover once
    /// per call.
    /// </summary>
    protected virtual void OnToolHover(Collider2D[] hoverObjs)
    {
        if (sendHoverOnce && m_isSendedHover)
        {
            return;
        }

        foreach (Collider2D hoverObj in hoverObjs)
        {
            foreach (Collider2D col in cols)
            {
                if (hoverObj == col)
                {
                    if (!System.String.IsNullOrEmpty(hoverSoundPath))
                    {
                        if (sendHoverOnce)
                        {
                            AudioManager.Instance.PlaySoundEffect(hoverSoundPath);
                        }
                        else
                        {
                            // Looping, stoppable and not restarted, so each hover adds another
                            // source under this path; OnToolHoverOut stops them all together.
                            AudioManager.Instance.PlayMusic(hoverSoundPath, 1f, true, false, true);
                        }
                    }

                    m_onHover.Invoke();
                    m_isSendedHover = true;
                    break;
                }
            }
        }
    }

    protected void OnToolHoverOut()
    {
        if (!System.String.IsNullOrEmpty(hoverSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(hoverSoundPath);
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        if (dragingParticle)
        {
            dragingParticle.Play();
        }
        if (draggingTips)
        {
            draggingTips.gameObject.SetActive(true);
        }
        if (tips)
        {
            tips.gameObject.SetActive(false);
        }

        if (!System.String.IsNullOrEmpty(beginDragSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(beginDragSoundPath);
        }

        if (!System.String.IsNullOrEmpty(draggingSoundPath))
        {
            AudioManager.Instance.PlayMusic(draggingSoundPath, 1f, true, false, true);
        }

        if (!System.String.IsNullOrEmpty(startDragSoundTipPath))
        {
            // Played once but registered as stoppable under its path; this class never stops it.
            AudioManager.Instance.PlayMusic(startDragSoundTipPath, 1f, false, false, true);
        }

        // Hit areas are live only while dragging; OnDragToolEnd turns them off again.
        foreach (Collider2D col in cols)
        {
            if (col)
            {
                col.enabled = true;
            }
        }

        if (shadow)
        {
            shadow.SetActive(false);
        }

        // The sprite captured at Start is put back in OnDragToolEnd.
        if (tool_default_Image && usedSprite)
        {
            tool_default_Image.sprite = usedSprite;
        }

        // Indicators go up once the colliders they point at are live.
        base.OnDragToolBegin(drag, eventData);
        m_onBeginDrag.Invoke();
    }

    public override void showIndicators()
    {
        foreach (Collider2D col in cols)
        {
            if (col)
            {
                showIndicator(col);
            }
        }
    }

    /// <summary>
    /// drag and eventData are null when called from OnDisable, so overrides must not rely on them.
    /// </summary>
    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        if (dragingParticle)
        {
            dragingParticle.Stop();
        }
        if (draggingTips)
        {
            draggingTips.gameObject.SetActive(false);
        }

        if (!System.String.IsNullOrEmpty(draggingSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(draggingSoundPath);
        }

        if (!System.String.IsNullOrEmpty(endDragSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(endDragSoundPath);
        }

        foreach (Collider2D col in cols)
        {
            if (col)
            {
                col.enabled = false;
            }
        }

        // Stops the hover track.
        OnToolHoverOut();

        if (tool_default_Image && m_tool_default_sprite)
        {
            tool_default_Image.sprite = m_tool_default_sprite;
        }

        base.OnDragToolEnd(drag, eventData);
        m_onEndDrag.Invoke();
    }

    /// <summary>
    /// Disabling mid-drag would otherwise leave particles, looping sounds, enabled colliders and
    /// indicators behind. This call also invokes onEndDrag when no drag was running.
    /// </summary>
    void OnDisable()
    {
        m_isSendedHover = false;
        // Passes null for both arguments, since no drag event exists here.
        OnDragToolEnd(null, null);
    }
}
