/*
 * Makes a sprite item that can be dropped into the object named "Bag" and reported to
 * BagItemManager by its index. While it is dragged, it draws at sorting order 10 and the bed sheet
 * collider is off. The order saved in Start is restored when the drag tweens back or when the drop
 * animation ends.
 */
using DG.Tweening;
using UnityEngine;

public class BagItemDrag : SpriteCollisionTriggerTool
{
    /// <summary>
    /// Used as a position in BagItemManager's colliders array for removeIndicator and as the item
    /// index passed to AddItem.
    /// </summary>
    public int index;
    int order;

    protected override void Start()
    {
        base.Start();
        order = GetComponent<SpriteRenderer>().sortingOrder;
    }

    protected override void OnBeginDragAction(SpriteDrag drag)
    {
        base.OnBeginDragAction(drag);
        BagItemManager._instance.bed_sheet.enabled = false;
        BagItemManager._instance.HideFinger();
        GetComponent<SpriteRenderer>().sortingOrder =10;
        // This restores the saved order when the drag is released away from the bag and tweens
        // back.
        m_drag.OnTweenBackAction += (obj) => 
        {
            GetComponent<SpriteRenderer>().sortingOrder = order;
        };
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (var col in hoverObjs)
        {
            if (col.name == "Bag")
            {
                // Dragging is turned off before the fixed one-second drop: the item snaps to y
                // -2.4, slides to y -3.7 and spins one full turn, then is hidden.
                m_drag.enabled = false;
                transform.localPosition = new Vector3(-0.3f, -2.4f, 1f);
                transform.DOLocalMove(new Vector3(-0.3f, -3.7f, 1f), 1f);
                BagItemManager._instance.removeIndicator(index);
                transform.DOLocalRotate(new Vector3(0, 0, 360), 1f, RotateMode.FastBeyond360).OnComplete(() => 
                {
                    gameObject.SetActive(false);
                    BagItemManager._instance.AddItem(index);
                    GetComponent<SpriteRenderer>().sortingOrder = order;
                  
                });
            }
        }
    }
}
