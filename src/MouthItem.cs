/*
 * When a lip color toggle changes, reveals Ok2, recolors the character's mouth and stores the
 * chosen index in GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MouthItem : ToggleItem
{
	protected override void ValueChangeEvent()
	{
        base.ValueChangeEvent();

        MakeUpUI.Instance.Ok2.gameObject.SetActive(true);
        MakeUpUI.Instance.Ok2.transform.DOScale(1, 1);
        MakeUpUI.Instance.role.SetMouth(index);
        GameManager.Instance.lipColorIndex = index;
    }

}
