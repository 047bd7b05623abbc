/*
 * A draggable part for LightWindow that is either a light or a chip. Starting a drag hides the
 * window's finger. Dropping it over any collider plays a click, sends index to SetLight or SetChip
 * according to type, and hides the item. showIndicators is overridden to show nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LightItem : CollisionTriggerTool {

    public enum LightType
    {
        Light,
        Chip
    }
    public LightType type;
    public int index;
    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        LightWindow._instance.HideFinger();
    }
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Common/SceduleClick");
            if (type == LightType.Light)
            {
                LightWindow._instance.SetLight(index);
            }
            else
            {
                LightWindow._instance.SetChip(index);
            }
            gameObject.SetActive(false);
        }
    }
    public override void showIndicators()
    {

    }
}
