/*
 * When the toggle changes, asks the restaurant screen to show the desk with this item's index.
 */
using UnityEngine;

public class DeskItem : ToggleItem {

    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        RestaurantUI.Instance.SetDesk(index);
    }
}
