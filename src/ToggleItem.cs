/*
 * Plays a click sound on every change of the sibling Toggle and calls the overridable
 * ValueChangeEvent only when the toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ToggleItem : MonoBehaviour
{
    protected Toggle toggle;

    public int index;
    private void Start()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener((isOn) =>       // 必须是 active = true 才有监听效果
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
            if (isOn)
            {
                ValueChangeEvent();
            }
        });
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    protected virtual void ValueChangeEvent()
    {

    }
}
