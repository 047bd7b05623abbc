/*
 * Drives a SpriteDrag on the same GameObject through a drag's lifecycle. It swaps the target's
 * sprite, shows or hides tips, shadow and particles, plays and stops sounds, and raises the three
 * UnityEvents. Start subscribes to the drag's begin, end and tween-back callbacks and registers
 * the hover handlers by name. Begin drag enables the colliders in cols, so hovering only finds
 * them while dragging; end drag undoes begin. The m_isSendedHover flag is shared by the hover,
 * tween-back and disable paths.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class SpriteCollisionTriggerTool : MonoBehaviour
{
    /// <summary>
    /// Raised from OnToolHover for each hovered collider found in cols; listeners read
    /// hoverCollider2D to see which one matched.
    /// </summary>
    [SerializeField]
    protected UnityEvent m_onHover = new UnityEvent();

    [SerializeField]
    protected UnityEvent m_onBeginDrag = new UnityEvent();

    [SerializeField]
    protected UnityEvent m_onEndDrag = new UnityEvent();

    /// <summary>
    /// Shown on the drag target's renderer while dragging; when unset, the sprite stays unchanged
    /// at begin drag.
    /// </summary>
    public Sprite usedSprite;
    public GameObject shadow;
    /// <summary>
    /// Hover matches are tested against these by reference; null entries are skipped when enabling
    /// or disabling.
    /// </summary>
    public Collider2D[] cols;
    public bool sendHoverOnce;

    protected SpriteDrag m_drag;
    /// <summary>
    /// Set by any hover match and cleared only by OnTweenBackAction and OnDisable, not by end drag.
    /// </summary>
    protected bool m_isSendedHover;
    private Collider2D m_hoverCollider2D;
    protected SpriteRenderer m_render;
    /// <summary>
    /// Sprite the target had at Start, restored at end drag.
    /// </summary>
    protected Sprite m_default;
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

    public Collider2D hoverCollider2D
    {
        get { return m_hoverCollider2D; }
    }

    public Sprite defaultSprite
    {
        get { return m_default; }
    }

    protected virtual void Start()
    {
        // A SpriteDrag on this GameObject is required; without one the subscriptions below throw.
        m_drag = GetComponent<SpriteDrag>();
        m_drag.OnBeginDragAction += OnBeginDragAction;
        m_drag.OnEndDragAction += OnEndDragAction;

        m_drag.sendHoverEvent = true;
        // These strings must keep matching the OnToolHover and OnToolHoverOut methods below.
        m_drag.onHoverMethodName = "OnToolHover";
        m_drag.onHoverOutMethodName = "OnToolHoverOut";
        m_drag.OnTweenBackAction += OnTweenBackAction;

        if (m_drag.dragTarget == null)
        {
            // With no target set, the dragged object is this one, so the renderer is looked up
            // here.
            m_drag.dragTarget = m_drag.transform;
        }

        // Without a SpriteRenderer on the target, the sprite swaps at begin and end drag are
        // skipped.
        m_render = m_drag.dragTarget.GetComponent<SpriteRenderer>();
        if (m_render)
        {
            m_default = m_render.sprite;
        }
    }

    /// <summary>
    /// Re-arms hover: with sendHoverOnce, no further hover is reported until the object tweens
    /// back.
    /// </summary>
    protected virtual void OnTweenBackAction(SpriteDrag obj)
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
    /// Empty overload left for subclasses to override.
    /// </summary>
    protected virtual void OnToolHover(GameObject target)
    {

    }

    protected virtual void OnToolHover(Collider2D[] hoverObjs)
    {
        // Example: with sendHoverOnce on, the first matching hover plays a one-shot effect and
        // sets the flag, so later calls return here. With it off, every match restarts the sound
        // through PlayMusic, which is stopped by path on hover-out or end drag.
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
                            AudioManager.Instance.PlayMusic(hoverSoundPath,1f,true,false,true);
                        }
                    }

                    m_hoverCollider2D = col;
                    m_onHover.Invoke();
                    m_isSendedHover = true;
                    // This leaves only the inner loop, so if two hovered colliders are both in
                    // cols, onHover fires twice and hoverCollider2D ends on the later one.
                    break;
                }
            }
        }
    }

    protected virtual void OnToolHoverOut()
    {
        if (!System.String.IsNullOrEmpty(hoverSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(hoverSoundPath);
        }

        m_hoverCollider2D = null;
    }

    protected virtual void OnBeginDragAction(SpriteDrag drag)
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

        // This sound keeps playing until end drag stops it by path; the start tip sound below is
        // not stopped there.
        if (!System.String.IsNullOrEmpty(draggingSoundPath))
        {
            AudioManager.Instance.PlayMusic(draggingSoundPath, 1f, true, false, true);
        }

        if (!System.String.IsNullOrEmpty(startDragSoundTipPath))
        {
            AudioManager.Instance.PlayMusic(startDragSoundTipPath, 1f, false, false, true);
        }

        // Colliders are enabled only while dragging.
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

        if (m_render && usedSprite)
        {
            m_render.sprite = usedSprite;
        }

        // Invoked after all visual changes so listeners see the dragging state.
        m_onBeginDrag.Invoke();
    }

    /// <summary>
    /// Reverses begin drag, though tips stays hidden and the shadow only returns in
    /// OnTweenBackAction.
    /// </summary>
    protected virtual void OnEndDragAction(SpriteDrag drag)
    {
        if (dragingParticle)
        {
            dragingParticle.Stop();
        }
        if (draggingTips)
        {
            draggingTips.gameObject.SetActive(false);
        }

        if (!System.String.IsNullOrEmpty(hoverSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(hoverSoundPath);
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

        // Also stops the hover sound and clears the hovered collider.
        OnToolHoverOut();

        if (m_render)
        {
            m_render.sprite = m_default;
        }

        m_hoverCollider2D = null;

        m_onEndDrag.Invoke();
    }

    void OnDisable()
    {
        m_isSendedHover = false;
        // Runs the end-drag cleanup even if no drag was active; the SpriteDrag argument is unused,
        // so null is accepted.
        this.OnEndDragAction(null);
    }


}
