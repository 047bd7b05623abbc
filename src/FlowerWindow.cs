/*
 * A popup whose tool children slide to fixed local positions one second after Start, with a
 * cracking sound. A second later a finger hints from the first tool to center. SetNum counts
 * completed placements; when the count reaches the number of tool children, the window closes
 * after a second and reports tool4 to BoyDressUI.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlowerWindow : PopWindow {

    public Transform tool;
    private int count;
    private FingerTool finger;
    public Transform center;
    public static FlowerWindow _instance;
    /// <summary>
    /// Target local positions, one per tool child in child order.
    /// </summary>
    List<Vector2> pos = new List<Vector2>();

	// Use this for initialization
	public override void Start () {
        base.Start();
        _instance = this;
        count = 0;
        InitToolPos();
        StartCoroutine(DropTool());
    }

    IEnumerator DropTool()
    {
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Common/cracking");
        for (int i = 0; i < tool.childCount; i++)
        {
            // pos[i] is looked up per child, so the tool may have at most six children.
            tool.GetChild(i).DOLocalMove(pos[i], 1f);
        }
        yield return new WaitForSeconds(2f);
        // An existing finger is reused rather than creating a second one.
        if (finger == null)
        {
            finger = FingerTool.Create();
        }
        finger.ShowTips(tool.GetChild(0).transform.position, center.position, 2);
    }

    public void HideFinger()
    {
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }
    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1f);
        Close();
        BoyDressUI.Instance.FinishTool4();
    }
    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        HideFinger();
    }
    public void SetNum()
    {
        count++;
        // With six tool children, the sixth SetNum call starts the close.
        if (count >= tool.childCount)
        {
            StartCoroutine(CloseWindow());
        }
    }

    void InitToolPos()
    {
        pos.Add(new Vector2(-190, -406));
        pos.Add(new Vector2(-99f, - 474));
        pos.Add(new Vector2(177, - 448));
        pos.Add(new Vector2(- 46, - 390));
        pos.Add(new Vector2(46.4f, - 491));
        pos.Add(new Vector2(71, - 406));
    }
}
