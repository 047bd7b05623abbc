/*
 * A draggable electric part. Starting a drag hides ElectricBoxWindow's finger, and dropping it
 * over any collider fills slot index in the box and hides this item. showIndicators is overridden
 * to show nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ElectricItem : CollisionTriggerTool {

    public int index;
    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        ElectricBoxWindow._instance.HideFinger();
    }
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            ElectricBoxWindow._instance.SetButton(index);
            gameObject.SetActive(false);
        }
    }
    public override void showIndicators()
    {
    }
    
}
