/*
 * Runs a candy-machine popup where each coin drop releases a burst of falling candy. Start records
 * the window in the static _instance and shows a hint finger after 0.7 seconds. A coin's drop
 * handler calls CandyDrop, which locks all three coins and repeats Drop every 0.2 seconds. After
 * nine candies, Drop stops the repeat, unlocks the coins and shows the next candy image. The third
 * burst also closes the window and reports tool 4 as finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CandyWindow : PopWindow
{
    /// <summary>
    /// Static so a coin can reach the live window through CandyWindow._instance; Start overwrites
    /// it each time a window opens.
    /// </summary>
    public static CandyWindow _instance;
    private int index;
    public List<Transform> coinPos = new List<Transform>();
    public List<Sprite> candy_color = new List<Sprite>();
    public GameObject candy_drop;
    public Image candy;
    public Sprite candy_sp2;
    public Sprite candy_sp3;
    private int step;

    public Transform col;

    public UGUIDrag coin1;
    public UGUIDrag coin2;
    public UGUIDrag coin3;
    private FingerTool finger;

    public override void Start()
    {
        base.Start();
        index = 0;
        step = 0;
        _instance = this;

        StartCoroutine(ShowFinger());
    }

    private IEnumerator ShowFinger()
    {
        yield return new WaitForSeconds(.7f);

        if (finger == null) finger = FingerTool.Create();
        // The hint runs from the first coin to a point offset from col by (0.2, -1, 0), because
        // the vector is subtracted.
        finger.ShowTips(coinPos[0].position, col.position - new Vector3(-.2f, 1, 0), 2, -1);
    }

    public void HideFinger()
    {
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }

    public void CandyDrop()
    {
        SetDragState(false);
        // Locking the coins first stops another coin from starting a second repeat while a burst
        // is running.
        InvokeRepeating("Drop", 1, 0.2f);
    }

    public void Drop()
    {
        var clone = Instantiate(candy_drop, candy_drop.transform.parent);
        // Each burst uses candy_color entries 0 to 8 in order, so the list needs at least nine
        // sprites.
        clone.GetComponent<Image>().sprite = candy_color[index];
        index++;
        // The int overload excludes its upper bound, so x lies between -13 and 16.
        var x = UnityEngine.Random.Range(-13, 17);
        clone.transform.localPosition = new Vector3(x, -123, 1);
        clone.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level5/candyDrop");
        // Each clone falls 150 units, from y -123 to -273, in one second and is then destroyed.
        clone.transform.DOLocalMoveY(-273, 1).OnComplete(() => { Destroy(clone.gameObject); });
        if (index >= 9)
        {
            index = 0;
            // CancelInvoke without a name stops every pending Invoke on this component, not only
            // Drop.
            CancelInvoke();
            candy.gameObject.SetActive(true);
            SetDragState(true);
            // step counts finished bursts: after burst 0 the current candy image is shown
            // unchanged, burst 1 switches to candy_sp2, and burst 2 switches to candy_sp3 and
            // closes.
            if (step == 1)
            {
                candy.sprite = candy_sp2;
            }
            else if (step == 2)
            {
                StartCoroutine(CloseWindow());
                candy.sprite = candy_sp3;
            }

            candy.SetNativeSize();
            step++;
        }
    }

    private void SetDragState(bool state)
    {
        coin1.enabled = state;
        coin2.enabled = state;
        coin3.enabled = state;
    }

    private IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1f);
        Close();
        CinemaUI.Instance.FinishTool4();
    }

    protected override void ClickCloseEvent()
    {
        HideFinger();
    }
}
