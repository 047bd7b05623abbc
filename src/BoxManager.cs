/*
 * Runs a box that slides in, hints the player to drag the necklace into it, then closes and slides
 * away. PopBox slides the box to x -121 and, when that tween ends, shows a finger hint from the
 * necklace to the box if the necklace is active. It also makes tool1's return tween slide the box
 * back out. ShowNecklace shows the necklace and a sparkle. Two seconds later HideBox swaps in the
 * closed sprite, restores tool1, slides the box to x 223 and reports to RemoverUI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BoxManager : MonoBehaviour {
    public RectTransform boxRect;
    public Image box_image;
    public Sprite closeSp;
    public GameObject necklace;
    public GameObject tool1;
    public Transform necklaceTrans;

    /// <summary>
    /// Stays null until the first PopBox completes with the necklace active, then is reused;
    /// HideFinger relies on that null check.
    /// </summary>
    FingerTool finger;
    public void ShowBox()
    {
        box_image.enabled =true;
        tool1.SetActive(false);
    }

    public void HideBoxQuick()
    {
        boxRect.DOAnchorPosX(223, 1);
        HideFinger();
    }

    private void HideFinger()
    {
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }

    public void PopBox()
    {
        tool1.GetComponent<UGUIDrag>().OnTweenOverAction += delegate(UGUIDrag drag)
        {
            HideBoxQuick();
            tool1.GetComponent<CollisionTriggerTool>().removeIndicators();
        };
        
        boxRect.DOAnchorPosX(-121, 1).OnComplete(delegate ()
        {
            if (necklaceTrans.gameObject.activeInHierarchy)
            {
                if (finger == null)
                {
                    finger = FingerTool.Create();
                }
                finger.gameObject.SetActive(true);
                finger.ShowTips(necklaceTrans.position, box_image.transform.position, 2);
            }
                
        });
    }

    public void ShowNecklace()
    {
        HideFinger();
        necklace.SetActive(true);
        StartCoroutine(HideBox());
        ShowLittleToolParticle(necklace.transform.position);
    }

    private IEnumerator HideBox()
    {
        yield return new WaitForSeconds(2);
        box_image.enabled = false;
        tool1.SetActive(true);
        // Called after tool1 is reactivated so its drag component can send it back to its starting
        // spot.
        tool1.GetComponent<UGUIDrag>().BackPosition();
        necklace.SetActive(false);
        box_image.sprite = closeSp;
        boxRect.DOAnchorPosX(223, 1);
        RemoverUI.Instance.FininshTool1();
    }

    protected void ShowLittleToolParticle(Vector3 pos)
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/shiny");
        GameObject particle = Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/toolshine"));
        particle.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        particle.transform.position = pos;
    }
}
