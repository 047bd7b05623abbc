/*
 * Extends the foam tool so that placed foam fills a progress bar and the step ends at 90 percent
 * coverage. AddFoam converts the drag point into the container's local space. It then places foam
 * on each zone point within range that has none yet. CreateFoam stores each piece under its
 * coordinate key and sets the bar to placed points over total points. At 0.9 it blocks further
 * foam, hides the bar and sends the tool back, and completion is reported after the return tween.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FacialCleanserTool : FoamToolNoHand
{
    public Image slider;
    private bool isCleanserDone;

    protected override void Start()
    {

        base.Start();
        slider.fillAmount = 0;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        AudioManager.Instance.StopMusicByPath(addFoamSoundPath);
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        slider.transform.parent.gameObject.SetActive(true);
    }

    public override void AddFoam(Vector3 worldPos)
    {
        Vector2 localPos = (Vector2)foamAddContainer.InverseTransformPoint(worldPos);

        for (int i = 0; i < foamZonePoints.Count; i++)
        {
            Vector2 pos = foamZonePoints[i];

            string key = pos.x + "-" + pos.y;

            // The range is gridSize.x times 0.0075; for example, a gridSize.x of 400 gives 3 local
            // units.
            if (Vector2.Distance(localPos, pos) < checkData.gridSize.x * 0.0075f
                && !foamsDictionary.ContainsKey(key)
                && !isCleanserDone)
            {
                CreateFoam(pos, key);
            }
        }
    }

    private void CreateFoam(Vector2 pos, string key)
    {
        Transform foam = Instantiate(foamPrefab);
        foam.parent = foamAddContainer;
        foam.localScale = Vector3.one;
        foam.localPosition = new Vector3(pos.x + UnityEngine.Random.Range(-randomOffset, randomOffset),
        pos.y + UnityEngine.Random.Range(-randomOffset, randomOffset), -foamAddContainer.childCount * 0.01f);
        foamsDictionary[key] = foam;
        slider.fillAmount = (float)foamsDictionary.Count / (float)foamZonePoints.Count;
        if (slider.fillAmount >= 0.9f)
        {
            isCleanserDone = true;
            slider.transform.parent.gameObject.SetActive(false);
            slider.fillAmount =1;
            m_drag.OnTweenOverAction += delegate (UGUIDrag drag)
            {
                RemoverUI.Instance.FininshTool3();
                AudioManager.Instance.StopMusicByPath("BHUG4008/Sound/Level7/bathflower_use");
            };
            m_drag.BackPosition();
        }
    }

    public void HideSlider()
    {
        slider.transform.parent.gameObject.SetActive(false);
    }
}
