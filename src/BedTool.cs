/*
 * Handles four drag tools, chosen by type, that act when the dragged tool hovers a collider: open
 * the bag items, shake and then open wall stickers, open bed sheet choices, or hammer a nail. The
 * paint tool keeps the wall collider enabled only while it is being dragged. The hammer plays a
 * sound on its first drag. After three nails it hides itself and shows BedDecorationUI.tool6,
 * whose completion counts as the third tool.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class BedTool : CollisionTriggerTool
{
    public BoxCollider2D wallCol;
    public BedToolType type;
    public Transform nailTrans;
    /// <summary>
    /// Nails finished so far; reaching 3 retires the hammer.
    /// </summary>
    private int count;
    /// <summary>
    /// Stays true until the hammer's first drag has played its sound.
    /// </summary>
    private bool isFirst;

    public enum BedToolType { Bag, Paint, Hammer, Sheets }

    protected override void Start()
    {
        base.Start();
        count = 0;
        isFirst = true;
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        if (type == BedToolType.Paint)
        {
            wallCol.enabled = true;
            showIndicator(wallCol);
        }

        if (type == BedToolType.Hammer && isFirst)
        {
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level1/photos", 1f, 0f, true);
            isFirst = false;
        }
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        // Only the first hovered collider is acted on.
        if (hoverObjs.Length > 0)
        {
            SwitchType(hoverObjs[0]);
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        if (type == BedToolType.Paint)
        {
            wallCol.enabled = false;
        }
    }

    void SwitchType(Collider2D col)
    {
        switch (type)
        {
            case BedToolType.Bag:
                BedDecorationUI.Instance.toolsPlate.hideTools(0f);
                BagItemManager._instance.ShowItem();
                m_drag.BackImmediate();
                removeIndicator("Bag");
                break;
            case BedToolType.Paint:
                m_drag.enabled = false;
                // With dragging off, the tool rises 30 units and comes back in a three-loop yoyo
                // of 0.5 seconds per leg. Only after that does it return and open the sticker
                // panel, while the indicators are removed at once.
                transform.DOLocalMoveY(transform.localPosition.y + 30f, 0.5f).SetLoops(3, LoopType.Yoyo).OnComplete(() => 
                {
                    m_drag.BackImmediate();
                    m_drag.enabled = true;
                    BedDecorationUI.Instance.toolsPlate.hideTools(0f);
                    BedDecorationUI.Instance.secondTool.ShowSecondTool("WallDecoration");
                    BedDecorationUI.Instance.secondTool.popTools();
                    BedDecorationUI.Instance.SetStickerDragState(true);
                });
                removeIndicators();
                break;
            case BedToolType.Sheets:
                BedDecorationUI.Instance.toolsPlate.hideTools(0f);
                BedDecorationUI.Instance.secondTool.ShowSecondTool("BedSheet");
                BedDecorationUI.Instance.secondTool.popTools();
                // The sheet is reset to 1 with isFirst true, so tool 5's Ok button stays hidden
                // until a sheet is picked.
                BedDecorationUI.Instance.SetBedSheet(1, true);
                m_drag.BackImmediate();
                removeIndicators();
                break;
            case BedToolType.Hammer:
                // The hit sound plays as music until Nail stops it by the same path.
                AudioManager.Instance.PlayMusic("ELVOTEC4008/Sound/Level1/hit", 1f, true, false, true);
                m_drag.enabled = false;
                col.GetComponent<SpriteRenderer>().enabled = true;
                GetComponent<Animator>().enabled = true;
                // Each known nail has a fixed hammer spot that differs only in y (157, 295, 435);
                // any other name leaves the hammer where it is.
                if (col.gameObject.name == "nail3")
                {
                    transform.DOLocalMove(new Vector3(-4.85f, 157, 1f), 0.5f);
                }
                else if (col.gameObject.name == "nail2")
                {
                    transform.DOLocalMove(new Vector3(-4.85f, 295f, 1f), 0.5f);
                }
                else if (col.gameObject.name == "nail1")
                {
                    transform.DOLocalMove(new Vector3(-4.85f, 435f, 1f), 0.5f);
                }
                StartCoroutine(Nail(col));
                removeIndicators();
                break;
        }

    }

    IEnumerator Nail(Collider2D col)
    {
        // Four-second sequence: the sprite becomes nail2 after 2 seconds and nail3 after 2 more.
        // Then the animator and sound stop, the tool returns and the nail's collider is disabled,
        // so the same nail cannot trigger again.
        yield return new WaitForSeconds(2f);
        col.transform.GetComponent<SpriteRenderer>().sprite = SpriteManager.GetSprite("nail2");
        yield return new WaitForSeconds(2f);
        col.transform.GetComponent<SpriteRenderer>().sprite = SpriteManager.GetSprite("nail3");
        GetComponent<Animator>().enabled = false;
        AudioManager.Instance.StopMusicByPath("ELVOTEC4008/Sound/Level1/hit");
        m_drag.BackPosition();
        col.enabled = false;
        m_drag.enabled = true;
        removeIndicators();
        count++;
        if (count>=3)
        {
            gameObject.SetActive(false);
            BedDecorationUI.Instance.tool6.gameObject.SetActive(true);
        }
    }
}
