/*
 * A popup where three glass pieces drop into fixed local positions with their sprites set,
 * followed by a finger hint from tool child 0 to just right of glass child 0. Each SetGlass call
 * from a GlassItem swaps the matching glass slot to its finished sprite, shows particles and
 * removes that index from the list of remaining pieces. The finger then moves to the first
 * remaining piece and its slot. When the count reaches glass's child count, the window closes
 * after a second and reports tool3 to CarUI.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlassWindow : PopWindow {

    public List<Sprite> glass_Sp;
    public Transform glass;
    public Transform tool;
    private int count;
    private FingerTool finger;
    List<Vector2> pos = new List<Vector2>();
    /// <summary>
    /// Indices of pieces not yet placed, in order; index i names both tool child i and glass child
    /// i.
    /// </summary>
    List<int> tool_index = new List<int> { 0, 1, 2};
    public static GlassWindow _instance;

    // Use this for initialization
    public override void Start ()
    {
        base.Start();
        count = 0;
        _instance = this;
        InitPos();
        StartCoroutine(Drop());
    }
    IEnumerator Drop()
    {
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Common/cracking");
        for (int i = 0; i < tool.childCount; i++)
        {
            tool.GetChild(i).GetComponent<GlassItem>().SetToolSp();
            tool.GetChild(i).DOLocalMove(pos[i], 1f);
        }
        yield return new WaitForSeconds(1f);
        finger = FingerTool.Create();
        finger.ShowTips(tool.GetChild(0).transform.position, glass.GetChild(0).transform.position + new Vector3(0.5f, 0, 0), 2);
    }
    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        HideFinger();
    }
    public void SetGlass(int index)
    {
        // count counts calls, so a repeated index still moves toward closing while tool_index is
        // unchanged.
        count++;
        if (tool_index.Contains(index))
        {
            tool_index.Remove(index);
        }
        glass.GetChild(index).GetComponent<Image>().sprite = glass_Sp[index];
        ShowParticle(glass.GetChild(index).transform);
        if (count >= glass.childCount)
        {
            StartCoroutine(CloseWindow());
        }
        else if (finger)
        {
            finger.gameObject.SetActive(true);
            // After piece 0 is placed, tool_index is {1, 2}, so the hint runs from tool child 1 to
            // glass child 1.
            finger.ShowTips(tool.GetChild(tool_index[0]).transform.position, glass.GetChild(tool_index[0]).transform.position, 2);
        }
        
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
        CarUI.Instance.FinishTool3();
    }
    void InitPos()
    {
        // Three positions, one for each tool child, all on the same row.
        pos.Add(new Vector2(-152f, -433f));
        pos.Add(new Vector2(18f, -433f));
        pos.Add(new Vector2(163f, -433f));

    }
}
