/*
 * Popup where the player places six tableware pieces. Start loads the background and records the
 * target positions. After half a second Drop hides the tableware images, shows every tool child,
 * tweens child i to pos[i] and shows a finger hint from the first tool to the first tableware. The
 * Set*Col methods hide the hint and leave one tableware collider on; the Set* methods show that
 * image, hide the matching tool and count it. Once the count reaches the tool's child count, the
 * window closes a second later and reports to RestaurantUI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class TableWareWindow : PopWindow
{

    public Transform tool;
    public Image bg;

    /// <summary>
    /// pos[i] is the target of tool child i; Drop reads indices 0 to 5, so it needs six entries and
    /// six children.
    /// </summary>
    private List<Vector3> pos = new List<Vector3>();

    //record number
    private int count;//to record the number of items

    /// <summary>
    /// tableware[i] pairs with tool child i, and each entry needs a BoxCollider2D for the Set*Col
    /// methods.
    /// </summary>
    public List<Image> tableware = new List<Image>();

    FingerTool finger;

    public override void Start()
    {
        base.Start();
        //to load and initiate the background of the tableware
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4008/Level6/tablewarebg.png",
            (Sprite obj) =>
            {
                bg.sprite = obj;
            });
        count = 0;
        //set the position of the instruments
        pos.Add(new Vector3(-239, -489, 1));
        pos.Add(new Vector3(-183f, -497f, 1));
        pos.Add(new Vector3(-116f, -501f, 1f));
        pos.Add(new Vector3(-51f, -494f, 1f));
        pos.Add(new Vector3(175f, -488f, 1));
        pos.Add(new Vector3(33f, -481f, 1));
        StartCoroutine(Drop());
    }

    private IEnumerator Drop()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < tableware.Count; i++)
        {
            tableware[i].enabled = false;
        }

        foreach (Transform child in tool)
        {
            child.gameObject.SetActive(true);
        }

        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Common/cracking");
        tool.GetChild(0).DOLocalMove(pos[0], 1f);
        tool.GetChild(1).DOLocalMove(pos[1], 1f);
        tool.GetChild(2).DOLocalMove(pos[2], 1f);
        tool.GetChild(3).DOLocalMove(pos[3], 1f);
        tool.GetChild(3).DOLocalRotate(new Vector3(0f, 0f, -90f), 1f, RotateMode.Fast);
        tool.GetChild(4).DOLocalMove(pos[4], 1f);
        //to finish the movement
        tool.GetChild(5).DOLocalMove(pos[5], 1f).OnComplete(delegate ()
        {
            if (finger == null)
            {
                finger = FingerTool.Create();
            }
            finger.ShowTips(tool.GetChild(0).transform.position, tableware[0].transform.position, 2);
        });
    }

    private void ToolDrop()
    {

    }

    public void SetSpoon1()
    {
        // Each placement method repeats one pattern for its index: show the target image, hide the
        // tool, call ShowParticle at the target, then count.
        tableware[0].enabled = true;
        tool.GetChild(0).gameObject.SetActive(false);
        ShowParticle(tableware[0].transform);
        SetNum();
    }

    public void SetSpoon2()
    {
        tableware[1].enabled = true;
        tool.GetChild(1).gameObject.SetActive(false);
        ShowParticle(tableware[1].transform);
        SetNum();
    }

    public void SetSpoon3()
    {
        tableware[2].enabled = true;
        tool.GetChild(2).gameObject.SetActive(false);
        ShowParticle(tableware[2].transform);
        SetNum();
    }

    public void SetSpoon4()
    {
        tableware[3].enabled = true;
        tool.GetChild(3).gameObject.SetActive(false);
        ShowParticle(tableware[3].transform);
        SetNum();
    }

    public void SetPlate()
    {
        tableware[4].enabled = true;
        tool.GetChild(4).gameObject.SetActive(false);
        ShowParticle(tableware[4].transform);
        SetNum();
    }

    public void SetPaper()
    {
        tableware[5].enabled = true;
        tool.GetChild(5).gameObject.SetActive(false);
        ShowParticle(tableware[5].transform);
        SetNum();
    }

    #region switch col

    public void SetSpoon1Col()
    {
        HideFinger();
        foreach (Image i in tableware)
        {
            // All colliders go off first so that afterwards only tableware[0] can register hits.
            i.GetComponent<BoxCollider2D>().enabled = false;
        }
        tableware[0].GetComponent<BoxCollider2D>().enabled = true;
    }

    public void SetSpoon2Col()
    {
        HideFinger();
        foreach (Image i in tableware)
        {
            i.GetComponent<BoxCollider2D>().enabled = false;
        }
        tableware[1].GetComponent<BoxCollider2D>().enabled = true;
    }

    public void SetSpoon3Col()
    {
        HideFinger();
        foreach (Image i in tableware)
        {
            i.GetComponent<BoxCollider2D>().enabled = false;
        }
        tableware[2].GetComponent<BoxCollider2D>().enabled = true;
    }

    public void SetSpoon4Col()
    {
        HideFinger();
        foreach (Image i in tableware)
        {
            i.GetComponent<BoxCollider2D>().enabled = false;
        }
        tableware[3].GetComponent<BoxCollider2D>().enabled = true;
    }

    public void SetPlateCol()
    {
        HideFinger();
        foreach (Image i in tableware)
        {
            i.GetComponent<BoxCollider2D>().enabled = false;
        }
        tableware[4].GetComponent<BoxCollider2D>().enabled = true;
    }

    public void SetPaperCol()
    {
        HideFinger();
        foreach (Image i in tableware)
        {
            i.GetComponent<BoxCollider2D>().enabled = false;
        }
        tableware[5].GetComponent<BoxCollider2D>().enabled = true;
    }
    #endregion

    public void HideFinger()
    {
        // finger is null until Drop's tweens finish, so hiding it before then does nothing.
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }


    private void SetNum()
    {
        count++;
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Common/SceduleClick");
        // With six tool children the window closes on the sixth placement; childCount includes
        // inactive children, so the target stays six as tools are hidden.
        if (count >= tool.childCount)
        {
            StartCoroutine(CloseWindow());
        }
    }

    private IEnumerator CloseWindow()
    {
        // Close and the RestaurantUI report come one second after the last placement.
        yield return new WaitForSeconds(1f);
        Close();
        RestaurantUI.Instance.FinishTool5();
    }







}
