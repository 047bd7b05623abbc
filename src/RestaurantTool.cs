/*
 * Drag tool for the restaurant level. When dropped onto any collider, it starts the task chosen by
 * its type, returns to its start position and removes its indicators. The Desk type swaps the main
 * tool plate for the desk choices, and the other types open their popup window.
 */
using UnityEngine;

public class RestaurantTool : CollisionTriggerTool
{
    /// <summary>
    /// Unity stores the inspector choice as the member's number, so reordering members changes the
    /// type of tools already set up.
    /// </summary>
    public enum RestaurantType
    {
        Desk,
        Menu,
        RedWine,
        TableWare
    }
    public RestaurantType type;

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            SwitchType();
            m_drag.BackPosition();
            removeIndicators();
        }
    }

    private void SwitchType()
    {
        switch (type)
        {
            case RestaurantType.Desk: 
                RestaurantUI.Instance.toolsPlate.hideTools(0f);
                RestaurantUI.Instance.secondTool.ShowSecondTool("Desk");
                RestaurantUI.Instance.secondTool.popTools();
                // Passing isfirst skips the OK button for this first desk.
                RestaurantUI.Instance.SetDesk(1, true);
                break;
            case RestaurantType.Menu: Singleton<PopWindowMgr>.Instance.Open<MenuWindow>("MenuWindow", WindowAnimationType.ScaleFromCenter); break;
            case RestaurantType.RedWine: Singleton<PopWindowMgr>.Instance.Open<RedWineWindow>("RedWineWindow", WindowAnimationType.ScaleFromCenter); break;
            case RestaurantType.TableWare: Singleton<PopWindowMgr>.Instance.Open<TableWareWindow>("TableWareWindow", WindowAnimationType.ScaleFromCenter); break;
        }
    }
}
