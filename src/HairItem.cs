/*
 * Applies the picked hair colour index to the role and GameManager. It also reveals Ok1 by scaling
 * it to full size over one second.
 */
using UnityEngine;
using DG.Tweening;

public class HairItem : ToggleItem
{
    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        MakeUpUI.Instance.Ok1.gameObject.SetActive(true);
        MakeUpUI.Instance.Ok1.transform.DOScale(1f, 1f);
        MakeUpUI.Instance.role.SetHairColor(index);
        Singleton<GameManager>.Instance.hairColorIndex = index;
    }
}
