/*
 * Runs a popcorn popup with a fixed sequence. Dropping the bowl calls OpenMachine, which opens the
 * machine and tilts the bowl. CloseMachie then runs five seconds later, returns the bowl and plays
 * the stir and drawer animations. After that the shovel is unlocked and each ScoopPopCorn fills
 * one compartment. step chooses the animation, the shovel target and the box compartment. can_drag
 * blocks scooping until the drawer is open and again after three scoops. The third scoop closes
 * the window and reports tool 2.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class PopcornWindow : PopWindow
{
    public Transform corn_bowl;
    public Transform shovel;
    public Transform corn_box;
    public GameObject corn_shadow;
    public GameObject shovel_shadow;
    public GameObject shovel_col;
    private bool can_drag;
    private FingerTool finger;
    private int step;
    public SkeletonGraphic popAnim;

    /// <summary>
    /// Shovel target positions, one per scoop, indexed by step 0 to 2.
    /// </summary>
    private List<Vector3> pos = new List<Vector3>();

    public override void Start()
    {
        base.Start();
        step = 0;
        can_drag = false;
        pos.Add(new Vector3(184.6f, -21, 1));
        pos.Add(new Vector3(190.3f, 8.6f, 1));
        pos.Add(new Vector3(205, 19, 1));
        // The shovel's shadow comes back whenever its drag tween completes.
        shovel.GetComponent<UGUIDrag>().OnTweenOverAction += drag => { shovel_shadow.gameObject.SetActive(true); };
        StartCoroutine(ShowFinger());
    }

    private IEnumerator ShowFinger()
    {
        yield return new WaitForSeconds(.7f);

        if (finger == null) finger = FingerTool.Create();
        finger.ShowTips(corn_bowl.transform.position, popAnim.transform.position + new Vector3(0, 1, 0), 2);
    }

    private void HideFinger()
    {
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }

    public void OpenMachine()
    {
        HideFinger();
        corn_bowl.GetComponent<UGUIDrag>().enabled = false;
        corn_bowl.GetComponent<UGUIDrag>().releaseAutoBack = false;
        corn_bowl.DOLocalMove(new Vector3(165, 228, 44), 1);
        // The bowl moves while the open animation plays; the tilt and the five-second timer start
        // only when the animation completes.
        popAnim.AnimationState.SetAnimation(0, "open", false).Complete += x =>
        {
            corn_bowl.DOLocalRotate(new Vector3(0, 0, 44), 1).OnComplete(() =>
            {
                AudioManager.Instance.PlayMusic("ELVOTEC4008/Sound/Level5/popcornshake");
                corn_bowl.GetChild(0).gameObject.SetActive(true);
                Invoke("CloseMachie", 5);
            });
        };
    }

    public void CloseMachie()
    {
        // Clears the pending five-second Invoke so it cannot fire a second time if CloseMachie was
        // already called.
        CancelInvoke();
        // The machine's BoxCollider2D is turned off so it no longer takes part in collisions.
        popAnim.GetComponent<BoxCollider2D>().enabled = false;
        popAnim.AnimationState.SetAnimation(0, "stand_by", false);
        AudioManager.Instance.StopMusicByPath("ELVOTEC4008/Sound/Level5/popcornshake");
        corn_bowl.DOLocalMove(new Vector3(-157, -185, 44), 1).OnComplete(() =>
        {
            corn_shadow.gameObject.SetActive(true);
            AudioManager.Instance.PlayMusic("ELVOTEC4008/Sound/Level5/Freezer running");
            // stir and drawer are chained through Complete. Scooping is enabled only after the
            // drawer animation finishes.
            popAnim.AnimationState.SetAnimation(0, "stir", false).Complete += x =>
            {
                popAnim.AnimationState.SetAnimation(0, "drawer", false).Complete += y =>
                {
                    finger.gameObject.SetActive(true);
                    finger.ShowTips(shovel.transform.position, popAnim.transform.position, 2);
                    can_drag = true;
                    AudioManager.Instance.StopMusicByPath("ELVOTEC4008/Sound/Level5/Freezer running");
                };

                // The shovel's target collider turns on when stir completes, before the drawer
                // animation ends; can_drag still blocks scooping until then.
                shovel_col.SetActive(true);
            };
        });
        // These run at once, alongside the bowl's move back, so the bowl straightens as it
        // returns.
        corn_bowl.DOLocalRotate(new Vector3(0, 0, 0), 1);
        corn_bowl.GetChild(0).gameObject.SetActive(false);
    }

    public void HideCornBoxShadow()
    {
        corn_shadow.gameObject.SetActive(false);
    }

    public void HideShovelShadow()
    {
        shovel_shadow.gameObject.SetActive(false);
    }

    public void ScoopPopCorn()
    {
        // Drops made before the drawer is open, or after three scoops, are ignored.
        if (can_drag)
        {
            HideFinger();
            shovel.GetComponent<Animator>().enabled = true;
            shovel.GetComponent<UGUIDrag>().enabled = false;
            shovel.GetComponent<UGUIDrag>().releaseAutoBack = false;
            shovel.DOLocalMove(new Vector3(59, 19, 1), 1);
            StartCoroutine(Scoop());
        }
    }

    private IEnumerator Scoop()
    {
        yield return new WaitForSeconds(1);

        shovel.GetComponent<Animator>().enabled = false;
        SetAnim();
        // Shows every shovel child except the last. The last child appears only once the shovel
        // reaches its target.
        for (var i = 0; i < shovel.childCount - 1; i++) shovel.GetChild(i).gameObject.SetActive(true);

        shovel.DOLocalRotate(new Vector3(0, 0, 19), 1);
        // Example: at step 0 the shovel goes to (184.6, -21, 1) and then fills corn_box child 0.
        shovel.DOLocalMove(pos[step], 1).OnComplete(() => { shovel.GetChild(shovel.childCount - 1).gameObject.SetActive(true); });
        yield return new WaitForSeconds(2);
        // Children 0, 1 and 2 hide one second apart. The shovel needs at least four children, and
        // corn_box needs at least three.
        shovel.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        shovel.GetChild(1).gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        shovel.GetChild(2).gameObject.SetActive(false);
        corn_box.GetChild(step).gameObject.SetActive(true);
        shovel.GetChild(shovel.childCount - 1).gameObject.SetActive(false);
        ShovelBack();
    }

    private void SetAnim()
    {
        // step 0, 1 and 2 play drawer2, drawer3 and drawer4 in turn.
        if (step == 0)
            popAnim.AnimationState.SetAnimation(0, "drawer2", false);
        else if (step == 1)
            popAnim.AnimationState.SetAnimation(0, "drawer3", false);
        else if (step == 2) popAnim.AnimationState.SetAnimation(0, "drawer4", false);
    }

    public void ShovelBack()
    {
        shovel.GetComponent<UGUIDrag>().enabled = true;
        shovel.GetComponent<UGUIDrag>().releaseAutoBack = true;
        shovel.GetComponent<UGUIDrag>().BackPosition();

        // step is advanced only after the shovel is sent back; reaching 3 ends scooping and closes
        // the window one second later.
        step++;
        if (step >= 3)
        {
            can_drag = false;
            StartCoroutine(CloseWindow());
        }
    }

    private IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1);
        Close();
        CinemaUI.Instance.FinishTool2();
    }

    protected override void ClickCloseEvent()
    {
        HideFinger();
    }
}
