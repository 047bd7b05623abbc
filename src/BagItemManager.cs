/*
 * Keeps track of the items that go into the bag. It shows their indicators and the bag, guides the
 * first drag with a finger hint, and counts the drops reported by BagItemDrag. When the count
 * reaches the number of child items, it turns the bed sheet collider back on, finishes tool 1 in
 * BedDecorationUI, then lowers and hides the bag. Start must run before ShowItem or AddItem,
 * because it sets _instance and records the children.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BagItemManager : MonoBehaviour
{
    /// <summary>
    /// Local start positions of the children, stored in child order.
    /// </summary>
    private List<Vector3> original_Pos = new List<Vector3>();
    /// <summary>
    /// Child indices recorded in Start; AddItem removes an index once its item has been stored.
    /// </summary>
    private List<int> itemIndex = new List<int>();
    public static BagItemManager _instance;
    private bool firstDrag;
    private int count;
    public Transform bagDown;
    FingerTool finger;
    public ToolTips toolTipsPrefab;
    public Collider2D[] colliders;
    public BoxCollider2D bed_sheet;

    void Start()
    {
        _instance = this;
        count = 0;
        firstDrag = true;
        // k numbers the children in hierarchy order, so three children give itemIndex 0, 1, 2.
        int k = 0;
        if (firstDrag)
        {
            foreach (Transform child in transform)
            {
                original_Pos.Add(child.localPosition);
                itemIndex.Add(k); k++;
            }
        }
    }

    public void showIndicator(Collider2D col)
    {
        Indicators.Instance.showIndicator(col.bounds.center, col.gameObject.name, ToolTips.Direction.FACE_DEFAULT, toolTipsPrefab);
    }

    public void removeIndicator(int index)
    {
        // index goes straight into the inspector-set colliders array, so it must be in range
        // there. Indicators are keyed by object name, the same key that ShowItem uses when it
        // shows them.
        Indicators.Instance.removeIndicator(colliders[index].name);
    }

    public void ShowItem()
    {
        foreach (Transform child in transform)
        {
            child.GetComponent<BoxCollider2D>().enabled = true;
            Indicators.Instance.showIndicator(child.GetComponent<BoxCollider2D>().bounds.center, child.GetComponent<BoxCollider2D>().gameObject.name, ToolTips.Direction.FACE_DEFAULT, toolTipsPrefab);
        }
        bagDown.parent.gameObject.GetComponent<SpriteRenderer>().enabled = true;
        bagDown.gameObject.SetActive(true);
        // After a one-second delay the bag slides up to local y 0.55 over one second. The finger
        // hint, from the first child to the bag, appears only while firstDrag is still true, that
        // is, before the first full round of drops.
        bagDown.DOLocalMoveY(0.55f, 1).SetDelay(1).OnComplete(() =>
        {
            if (firstDrag)
                ShowFingerTips(transform.GetChild(0).position);
        });
    }

    public void HideFinger()
    {
        if (finger != null)
        {
            finger.gameObject.SetActive(false);
        }
    }

    public void ShowFingerTips(Vector3 pos)
    {
        if (finger == null)
        {
            // Created once and kept; later calls only reactivate it and restart the hint.
            finger = FingerTool.Create();
           
        }
        finger.gameObject.SetActive(true);
        finger.ShowTips(pos, bagDown.transform.position, 2f, -1);
    }

    public void AddItem(int index)
    {
        count++;
        ShowParticle();
        if (itemIndex.Contains(index))
        {
            itemIndex.Remove(index);
        }
        // count rises once per call, not once per distinct index. With four children, the fourth
        // drop finishes the step.
        if (count >= transform.childCount)
        {
            bed_sheet.enabled = true;
            HideFinger();
            BedDecorationUI.Instance.FinishTool1();
            firstDrag = false;
            bagDown.DOLocalMoveY(0.4f, 1).OnComplete(() => 
            {
                BedDecorationUI.Instance.toolsPlate.popTools();
                bagDown.parent.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                bagDown.gameObject.SetActive(false);
            });
        }
    }

    void ShowParticle()
    {
        var go = Instantiate(Resources.Load<GameObject>("ELVOTEC4008/Particle/toolshine"));
        go.transform.SetParent(bagDown.transform,false);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/UI/shiny", 1f, 0f, true);
    }
}
