/*
 * A popup where electric items are dropped into box slots. Box child 0 is not a slot, so item
 * index i fills child i+1. The window closes one second after as many placements as box has
 * children minus one, then tells CarUI that tool1 is finished. A finger hint appears one second
 * after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ElectricBoxWindow : PopWindow{

    public Transform box;
    public Transform tool;
    private int cout;
    private FingerTool finger;
    /// <summary>
    /// Static handle that ElectricItem uses to reach the open window.
    /// </summary>
    public static ElectricBoxWindow _instance;

   // Use this for initialization
   public override void Start ()
    {
        base.Start();
        _instance = this;
        cout = 0;
        StartCoroutine(ShowFinger());
	}

    IEnumerator ShowFinger()
    {
        yield return new WaitForSeconds(1f);
        finger = FingerTool.Create();
        finger.ShowTips(tool.GetChild(0).transform.position, box.GetChild(1).transform.position, 3);
    }
    public void HideFinger()
    {
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }
    public void SetButton(int index)
    {
        // The +1 skips child 0; index 0 lights child 1.
        box.GetChild(index + 1).GetComponent<Image>().enabled = true;
        ShowParticle(box.GetChild(index + 1));
        // cout counts calls, not distinct slots, so the same index reported twice still advances
        // toward closing.
        cout++;
        if (cout >= box.childCount - 1)
        {
            StartCoroutine(CloseWindow());
        }
    }
    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        HideFinger();
    }
    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1f);
        Close();
        CarUI.Instance.FinishTool1();
    }
}
