using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The plate that holds a level's tools (the BaseTools below it). It waits hidden where the scene
/// puts it, slides to popPosition when popped and back when hidden.
/// </summary>
public class ToolsPlate : MonoBehaviour
{
    /// <summary>
    /// Local position of the shown plate.
    /// </summary>
    public Vector3 popPosition;

    public event Action OnPopTools;

    // Taken on first use, so a plate that starts inactive gets its place too.
    private Vector3? m_hidePosition;

    /// <summary>
    /// Slides the plate in, then raises OnPopTools.
    /// </summary>
    public void popTools()
    {
        m_hidePosition = m_hidePosition ?? transform.localPosition;
        transform.DOKill();
        transform.DOLocalMove(popPosition, 0.5f).OnComplete(() =>
        {
            if (OnPopTools != null)
            {
                OnPopTools();
            }
        });
    }

    /// <summary>
    /// Slides the plate out after delay seconds, or puts it out at once when animate is false.
    /// </summary>
    public void hideTools(float delay = 0, bool animate = true)
    {
        m_hidePosition = m_hidePosition ?? transform.localPosition;
        transform.DOKill();
        if (animate)
        {
            transform.DOLocalMove(m_hidePosition.Value, 0.5f).SetDelay(delay);
        }
        else
        {
            transform.localPosition = m_hidePosition.Value;
        }
    }
}
