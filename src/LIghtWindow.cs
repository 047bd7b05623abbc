/*
 * Runs a staged placement popup. A second after start, the tools slide to fixed positions and a
 * finger hint points the first tool at its light slot. SetLight turns on one light per placement
 * and re-aims the hint; after three, the lights hide and debri4 slides in, draggable, toward a
 * centre collider. SetLightOn fades in the chip and enables its colliders. SetChip closes the
 * window and notifies CarUI once every chip child is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class LightWindow : PopWindow
{
    public Transform light_;
    public Transform tool;
    public Transform chip;
    public Transform chipTool;
    public GameObject debri4;
    public GameObject centerCol;

    private int count;
    private int chip_count;
    private FingerTool finger;
    /// <summary>
    /// Target local positions for tool children, filled by InitPos; tool child i moves to pos[i].
    /// </summary>
    private List<Vector2> pos = new List<Vector2>();
    /// <summary>
    /// Tool indices not yet placed; the hint always targets the first one left.
    /// </summary>
    private List<int> tool_index = new List<int> { 0, 1, 2 };
    public static LightWindow _instance;

    public override void Start()
    {
        base.Start();
        count = 0;
        chip_count = 0;
        _instance = this;
        InitPos();
        StartCoroutine(Drop());
    }

    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        HideFinger();
    }

    IEnumerator Drop()
    {
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Common/cracking",1f,0f,true);
        for (int i = 0; i < tool.childCount; i++)
        {
            tool.GetChild(i).DOLocalMove(pos[i], 1f);
        }
        yield return new WaitForSeconds(1f);
        finger = FingerTool.Create();
        // Finger is created only here, one second after start; SetLight skips the hint until then.
        finger.ShowTips(tool.GetChild(0).transform.position, light_.GetChild(0).transform.position, 2f, -1);
    }

    /// <summary>
    /// count grows on every call, even for a repeated index. Light child index+1 belongs to tool
    /// index. For example, after index 0 is placed, tool_index is {1, 2}, so the hint runs from
    /// tool 1 to light child 2.
    /// </summary>
    public void SetLight(int index)
    {
        count++;
        if (tool_index.Contains(index))
        {
            tool_index.Remove(index);
        }
        light_.GetChild(index + 1).gameObject.SetActive(true);
        ShowParticle(light_.GetChild(index + 1).transform);
        if (count >= 3)
        {
            light_.gameObject.SetActive(false);
            debri4.SetActive(true);
            // debri4 slides to (10, -462) over one second; its drag, the centre collider and the
            // next hint are enabled only after it arrives.
            debri4.transform.DOLocalMove(new Vector2(10f, -462f), 1f).OnComplete(()=> 
            {
                debri4.GetComponent<UGUIDrag>().enabled = true;
                centerCol.GetComponent<BoxCollider2D>().enabled = true;
                finger.gameObject.SetActive(true);
                finger.ShowTips(debri4.transform.position, centerCol.transform.position, 2f, -1);
            });
        }else if (finger)
        {
            finger.gameObject.SetActive(true);
            finger.ShowTips(tool.GetChild(tool_index[0]).transform.position, light_.GetChild(tool_index[0] + 1).transform.position, 2f, -1);
        }
    }

    /// <summary>
    /// Ends the window when the number of calls reaches the chip's child count.
    /// </summary>
    public void SetChip(int index)
    {
        chip_count++;
        chip.GetChild(index).GetComponent<Image>().enabled = true;
        ShowParticle(chip.GetChild(index));
        if (chip_count >= chip.childCount)
        {
            StartCoroutine(CloseWindow());
        }
    }

    /// <summary>
    /// Waits one second so the last particle can show before closing and reporting tool 4 as
    /// finished.
    /// </summary>
    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1f);
        Close();
        CarUI.Instance.FinishTool4();
    }

    /// <summary>
    /// Safe to call before Drop has created the finger.
    /// </summary>
    public void HideFinger()
    {
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }

    void InitPos()
    {
        pos.Add(new Vector2(123.5f, -449f));
        pos.Add(new Vector2(-38f, -439f));
        pos.Add(new Vector2(-167f, -472f));
    }

    /// <summary>
    /// The chip fade waits 2 s and lasts 1 s, so the chip colliders and the hint turn on about 3 s
    /// after this call.
    /// </summary>
    public void SetLightOn()
    {
        HideFinger();
        centerCol.GetComponent<Image>().enabled = true;
        debri4.gameObject.SetActive(false);
        ShowParticle(centerCol.transform);
        chip.GetComponent<Image>().DOFade(1f, 1f).SetDelay(2f).OnComplete(()=> 
        {
            chipTool.gameObject.SetActive(true);
            foreach (Transform item in chip)
            {
                item.GetComponent<BoxCollider2D>().enabled = true;
            }
            finger.gameObject.SetActive(true);
            finger.ShowTips(chipTool.GetChild(0).transform.position, chip.GetChild(0).transform.position, 2f, -1);
        });
    }
}
