/*
 * A two-phase refuelling popup, with canDrag gating all input in Update. After a one-second hint,
 * a press inside bgCol followed by a leftward release swaps gasoline1 for gasoline3, moves the
 * active collider from bgCol to oilCol, enables dragging of the nozzle's parent and re-points the
 * finger at oilCol. AddOil then pins the nozzle, plays the oil and meter animations at reduced
 * speed, returns the nozzle after eight seconds, closes a second later and reports tool5 to CarUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GasWindow : PopWindow {

    public BoxCollider2D bgCol;
    public BoxCollider2D oilCol;
    public GameObject gasoline3;
    public GameObject gasoline1;

    public Animator oil;
    public Animator meter;

    private bool canDrag;
    Vector3 downPos;
    bool isDown;
    private TouchDir dir;
    private FingerTool finger;

    public override void Start()
    {
        base.Start();
        canDrag = false;
        isDown = false;
        downPos = Vector3.zero;
        StartCoroutine(ShowFinger());
    }
    IEnumerator ShowFinger()
    {
        yield return new WaitForSeconds(1f);
        finger = FingerTool.Create();
        finger.ShowTips(gasoline1.transform.position, gasoline1.transform.position + new Vector3(-1.5f, 0, 0), 2);
        canDrag = true;
    }
    void Update()
    {
        if (canDrag)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The mouse position is converted to world space and tested against bgCol. Only a
                // press inside it arms isDown, so a release is acted on only after a matching
                // press.
                if (bgCol.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    // finger exists here because canDrag becomes true only after ShowFinger has
                    // created it.
                    finger.gameObject.SetActive(false);
                    downPos = Input.mousePosition;
                    isDown = true;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (isDown)
                {
                    isDown = false;
                    // Only horizontal movement counts. Down at x 500 and up at x 499 is a left
                    // swipe. Zero or rightward movement returns None, and the press is consumed
                    // with no effect.
                    dir = GetTouchDir(Input.mousePosition);
                    if (dir == TouchDir.LeftDir)
                    {
                        bgCol.enabled = false;
                        oilCol.enabled = true;
                        gasoline3.SetActive(true);
                        gasoline1.gameObject.SetActive(false);
                        // Clearing canDrag stops Update from reacting to any later swipe.
                        canDrag = false;
                        oil.transform.parent.GetComponent<UGUIDrag>().enabled = true;
                        finger.gameObject.SetActive(true);
                        finger.ShowTips(oil.transform.position, oilCol.transform.position, 2);
                    }
                }
            }
        }
    }
    TouchDir GetTouchDir(Vector3 mouseUp)
    {
        float disX = mouseUp.x - downPos.x;
        if (disX < 0)
        {
            return TouchDir.LeftDir;
        }
        return TouchDir.None;
    }
    public void HideFinger()
    {
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }
    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        HideFinger();
    }
    public void AddOil()
    {
        // The nozzle's parent is pinned to a fixed local spot, and dragging is disabled while the
        // animations play.
        oil.transform.parent.localPosition = new Vector3(260, 76, 1);
        oil.transform.parent.GetComponent<UGUIDrag>().enabled = false;
        oil.Play("newAnimation");
        // The speeds are set after Play and apply to the animations just started.
        oil.speed = 0.7f;
        meter.speed = 0.6f;
        meter.Play("newAnimation");
        StartCoroutine(EndOil());
    }
    IEnumerator EndOil()
    {
        // Eight seconds of pouring, then the nozzle returns, and the window closes one second
        // later.
        yield return new WaitForSeconds(8f);
        oil.transform.parent.GetComponent<UGUIDrag>().BackPosition();
        yield return new WaitForSeconds(1f);
        Close();
        CarUI.Instance.FinishTool5();
    }
}
