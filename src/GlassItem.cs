/*
 * A draggable glass piece. Starting a drag hides GlassWindow's finger. Dropping it over any
 * collider plays a click, passes index to SetGlass and hides the piece. SetToolSp, called by
 * GlassWindow as pieces drop in, replaces the piece's sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GlassItem : CollisionTriggerTool {

    public int index;
    public Sprite tool_Sp;
    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        GlassWindow._instance.HideFinger();
    }
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Common/SceduleClick");
            GlassWindow._instance.SetGlass(index);
            gameObject.SetActive(false);
        }
    }

    public override void showIndicators()
    {

    }

    public void SetToolSp()
    {
        // The sprite is stored as the default sprite as well as shown, so the field and the Image
        // agree; SetNativeSize then fits the Image to it.
        m_tool_default_sprite = tool_Sp;
        GetComponent<Image>().sprite = tool_Sp;
        GetComponent<Image>().SetNativeSize();
    }
}
