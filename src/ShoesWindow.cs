/*
 * A two-swipe shoelace popup. After a one-second hint, Update tracks a press inside bgCol and
 * reacts at release. The first valid swipe sets every laceGroup image to lace1 and advances step.
 * The second sets lace2, stops input and closes the window after a second, reporting tool3 to
 * BoyDressUI. Both successful swipes spawn a particle at bgCol.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShoesWindow : PopWindow {

    public BoxCollider2D bgCol;
    public Sprite lace1;
    public Sprite lace2;
    public Transform laceGroup;
    private TouchDir dir;
    private FingerTool finger;

    private bool canDrag;
    Vector3 downPos;
    bool isDown;
    /// <summary>
    /// step counts completed swipes: 0 before the first and 1 before the second.
    /// </summary>
    private int step;


	// Use this for initialization
	public override void Start ()
    {
        base.Start();
        canDrag = false;
        isDown = false;
        downPos = Vector3.zero;
        step = 0;
        StartCoroutine(ShowFinger());
    }

    IEnumerator ShowFinger()
    {
        yield return new WaitForSeconds(1f);
        finger = FingerTool.Create();
        finger.ShowTips(bgCol.transform.position, bgCol.transform.position + new Vector3(1, 0, 0), 2);
        canDrag = true;
    }
    void Update()
    {
        if (canDrag)
        {
            if (Input.GetMouseButtonDown(0))
            {

                // Only a press whose world point lies inside bgCol arms the swipe and hides the
                // hint finger.
                if (bgCol.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    finger.gameObject.SetActive(false);
                    downPos = Input.mousePosition;
                    isDown = true;
                }

            }
            if (Input.GetMouseButtonUp(0))
            {
                // Each valid press is tested once, at its own release.
                if (isDown)
                {
                    isDown = false;
                    dir = GetTouchDir(Input.mousePosition);
                    if (dir == TouchDir.LeftDir)
                    {
                        if (step == 0)
                        {
                            SetLaceSprite(lace1);
                            step++;
                            finger.ShowTips(bgCol.transform.position, bgCol.transform.position + new Vector3(1, 0, 0), 2);
                            ShowParticle(bgCol.transform);
                        }
                        else if (step == 1)
                        {
                            SetLaceSprite(lace2);
                            // Clearing canDrag ends all input handling, so a third swipe does
                            // nothing.
                            canDrag = false;
                            StartCoroutine(CloseWindow());
                            ShowParticle(bgCol.transform);
                        }
                    }
                }
            }
        }
    }

    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1f);
        Close();
        BoyDressUI.Instance.FinishTool3();
    }

    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        // The null check covers closing before ShowFinger has created the finger.
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }
    void SetLaceSprite(Sprite sp)
    {
        for (int i = 0; i < laceGroup.childCount; i++)
        {
            laceGroup.GetChild(i).GetComponent<Image>().sprite = sp;
        }
    }
    TouchDir GetTouchDir(Vector3 mouseUp)
    {
        float disX = mouseUp.x - downPos.x;
        float disY = mouseUp.y - downPos.y;
        // Any horizontal move of more than one pixel in either direction returns LeftDir. Down at
        // x 300 and up at x 302 passes, while up at x 301 gives 1 and returns None.
        if (Mathf.Abs(disX) > 1)
        {
            return TouchDir.LeftDir;
        }
        return TouchDir.None;
    }
}
