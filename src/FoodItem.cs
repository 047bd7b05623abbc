/*
 * When the toggle changes, adds this item's index as a food pick in the menu window.
 */
using UnityEngine;

public class FoodItem : ToggleItem
{
    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        MenuWindow._instance.SetFood(index);
    }
}
