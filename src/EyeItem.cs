/*
 * Sends the toggled item's index to EyeWindow.Paint whenever its value changes.
 */
using UnityEngine;

public class EyeItem : ToggleItem
{
    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        EyeWindow.Instance.Paint(index);
    }
}
