/*
 * Selecting this toggle swaps the bed sheet to its index and shows Ok.
 */
using UnityEngine;
using DG.Tweening;

public class BedItem : ToggleItem
{
    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        BedDecorationUI.Instance.SetBedSheet(index, false);
    }
}
