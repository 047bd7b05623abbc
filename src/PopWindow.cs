/*
 * A base class for pop-up windows. Open stores the animation type and a close callback, runs
 * onPreOpen, and for ScaleFromCenter grows the content from zero with a sound, then runs
 * onPostOpen. Close, from the close button or a call, runs the stored callback and shrinks the
 * content. After that it runs onPreClose, destroys the window, runs onPostClose and calls
 * OnClosed. Subclasses hook in through ClickCloseEvent, OnOpened and OnClosed. Only
 * ScaleFromCenter animates or runs close callbacks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopWindow : MonoBehaviour
{
    public RectTransform m_WindowContent;
    public RectTransform rectTransform;
    bool isFirst = false;
    public Button closeBtn;

    private WindowAnimationType m_HowYouCome;
    /// <summary>
    /// Filled from Open's onPostClose but invoked when the close animation starts, before the
    /// window shrinks.
    /// </summary>
    private System.Action m_WhatDoenBeforeClose;

    public virtual void Start()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        isFirst = true;

        // ClickCloseEvent runs before Close so subclasses act while the window is still open.
        closeBtn.onClick.AddListener(() =>
        {
            
            ClickCloseEvent();
            Close();
        });
    }

    protected virtual void ClickCloseEvent()
    {
        
    }

    public void Close(WindowAnimationType animType, System.Action onPreClose = null, System.Action onPostClose = null)
    {
        switch (animType)
        {
            // With None, Close runs no callbacks and does not destroy the window.
            case WindowAnimationType.None:
                break;

            case WindowAnimationType.ScaleFromCenter:
                if(m_WhatDoenBeforeClose != null)
                    m_WhatDoenBeforeClose.Invoke();
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/pop_up_close");
                m_WindowContent.DOScale(Vector2.zero, 0.5f).OnComplete(() =>
                {
                    if(onPreClose != null)
                        onPreClose();
                    // Unity defers Destroy to the end of the frame, so onPostClose and OnClosed
                    // still run on this object.
                    Destroy(gameObject);
                    if (onPostClose != null)
                        onPostClose();

                    OnClosed();
                });
                break;

            default:
                break;
        }
    }

    public void Close()
    {
        // Uses the animation type that Open stored and passes no callbacks.
        Close(m_HowYouCome, null, null);
    }

    protected void ShowParticle(Transform trans)
    {
        GameObject particles = Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/toolshine"));
        particles.transform.SetParent(trans,false);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/shiny");
    }

    protected void showToolParticles()
    {
        GameObject particles = Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/1toolstar"));
        // Needs an object named Canvas at the scene root.
        particles.transform.SetParent(GameObject.Find("/Canvas").transform,false);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/shiny");
    }

    public void Open(WindowAnimationType animType, System.Action onPreOpen = null, System.Action onPostOpen = null, System.Action onPostClose = null)
    {
        m_HowYouCome = animType;
        m_WhatDoenBeforeClose = onPostClose;
        if(onPreOpen != null)
            onPreOpen();
        switch (animType)
        {
            case WindowAnimationType.None:
                // With None only onPreOpen has run; OnOpened and onPostOpen are skipped.
                break;

            case WindowAnimationType.ScaleFromCenter:
                m_WindowContent.localScale = Vector3.zero;
                // OnOpened runs as the scale-in starts, not when it ends.
                OnOpened();
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/pop_up_open");
                m_WindowContent.DOScale(Vector2.one, 0.5f).OnComplete(()=>
                {
                    if (onPostOpen != null)
                        onPostOpen();
                });
                break;
            default:
                break;
        }
    }

    protected virtual void OnOpened() { }
    protected virtual void OnClosed() { }

    void KeepRatio()
    {
        Vector2 r = m_WindowContent.sizeDelta;
        RectTransform parent = transform.parent.transform as RectTransform;
        float w = 0.65f * parent.rect.width;
        // Keeps the content's aspect ratio: with content 400 by 300 and a parent 1000 wide, w is
        // 650 and h is 300 / 400 * 650 = 487.5.
        float h = r.y / r.x * w;
        m_WindowContent.sizeDelta = new Vector2(w, h);
    }
}
