/*
 * A foam-clearing tool with a progress bar. While dragging, it removes foam around the trigger
 * point on each drag event. Once every foam target is clear, the tool returns to its place,
 * finishes and hides the bar.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShowerTool : FoamCleanToolNoHand
{
    private int totalCount;
    public Image slider;
    public GameObject sliderObj;
    protected override void Start()
    {
        base.Start();
        // The starting foam count of the first target is the bar's full-scale reference.
        totalCount = foamTools[0].foamsDictionary.Count;
        slider.fillAmount = 0;
    }
    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        sliderObj.SetActive(true);
    }

    /// <summary>
    /// Does not call the base drag handler; clearing and finishing are handled here.
    /// </summary>
    protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (RemoveFoams())
        {
            m_drag.BackPosition();
            finishTool();
            sliderObj.SetActive(false);
        }
    }

    protected bool RemoveFoams()
    {
        bool allCleared = true;
        for (int i = 0; i < foamTools.Length; i++)
        {
            foamTools[i].RemoveFoam(m_drag.triggerPos.position, clearRadius);
            // Progress follows only the first target, e.g. 40 foams at start and 10 left gives 1 −
            // 10/40 = 0.75.
            slider.fillAmount = 1 - (float)foamTools[0].foamsDictionary.Count / (float)totalCount;
            if (!foamTools[i].isCleared())
            {
                allCleared = false;
            }
        }
        return allCleared;
    }
}
