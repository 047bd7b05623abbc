/*
 * Sweeps away whatever the dragged broom is dropped onto, one object at a time, and finishes the
 * tool after five sweeps. Hovering over any collider locks the drag, turns on the broom animation
 * and dust, and hands the first hit object to Disapper. Disapper spins the object out, restores
 * the drag, sends the broom home and counts the sweep through AddCount.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BroomTool : CollisionTriggerTool
{
    public Animator anim;
    /// <summary>
    /// Sweeps completed so far. It also decides which drag starts play the trash sound.
    /// </summary>
    private int count;
    public GameObject dust;
    public GameObject dust2;

    protected override void Start()
    {
        base.Start();
        anim.enabled = false;
        count = 0;
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        // This plays on the first, third and sixth drag, that is with 0, 2 or 5 sweeps done.
        if (count == 0 || count == 2 || count == 5)
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/trash");
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        anim.enabled = false;
        dust.SetActive(false);
        dust2.SetActive(false);
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            // The drag is locked while sweeping so the broom stays on the object until Disapper
            // releases it.
            m_drag.enabled = false;
            m_drag.canDrag = false;
            m_drag.releaseAutoBack = false;
            anim.enabled = true;
            dust.SetActive(true);
            dust2.SetActive(true);
            AudioManager.Instance.PlaySoundEffect("BHUg4008/Sound/Common/sweep");
            StartCoroutine(Disapper(hoverObjs[0].gameObject));
        }
    }

    IEnumerator Disapper(GameObject obj) {
        yield return new WaitForSeconds(1f);
        // The spin runs on its own. The reset below happens at once, so the broom heads back while
        // the object is still turning.
        obj.transform.DOLocalRotate(new Vector3(0, 0, 720), 0.5f, RotateMode.FastBeyond360).OnComplete(delegate {
            obj.SetActive(false);
        });
        anim.enabled = false;
        dust.SetActive(false);
        dust2.SetActive(false);
        m_drag.canDrag = true;
        m_drag.enabled = true;
        m_drag.releaseAutoBack = true;
        m_drag.BackPosition();
        removeIndicators();
        AddCount();
    }

    public void CleanAnim() {

    }

    public void AddCount() {
        count++;
        // Once five sweeps are reached, the fifth call and every later call reach finishTool.
        if (count >= 5)
        {
            finishTool();
        }
    }
}
