/*
 * Drives a coin that, once dropped on a collider, locks itself, slides into the machine slot and
 * shrinks away with a sound. It starts the candy burst as soon as the slide ends, not after the
 * shrink.
 */
using DG.Tweening;
using UnityEngine;

public class CoinDrag : CollisionTriggerTool
{
    private static TweenCallback hp;

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            m_drag.enabled = false;
            // Turning off auto-return keeps the coin from snapping back while it animates to the
            // slot.
            m_drag.releaseAutoBack = false;
            transform.DOLocalMove(new Vector3(5.4f, 67, 1), .5f).OnComplete(() =>
            {
                transform.DOScale(0, .5f).SetDelay(.2f).OnComplete(() =>
                {
                    AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level5/coin");
                });
                CandyWindow._instance.CandyDrop();
            });
        }
    }
}
