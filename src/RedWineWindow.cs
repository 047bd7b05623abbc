/*
 * Runs the corkscrew minigame. Each click on the corkscrew button moves it one step up, and the
 * seventh click pulls the cork out and finishes the wine tool. A hint finger appears 0.7 seconds
 * after Start and again after each step. The button is disabled while a step's tween runs, so
 * clicks cannot add steps mid-move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RedWineWindow : PopWindow {

    public Button corkScrew;
    public Image bg;

    /// <summary>
    /// Clicks counted so far. StepEvent reads it only after the move tween ends.
    /// </summary>
    private int step;
    private FingerTool finger;

    public override void Start()
    {
        base.Start();
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4008/Level6/redWinebg.png", delegate (Sprite obj) {
            bg.sprite = obj;
        });
        step = 0;
        corkScrew.onClick.AddListener(delegate { 
            // It is enabled again only in StepEvent's completion, which allows one click per step.
            corkScrew.enabled = false;
            corkScrew.GetComponent<Animator>().enabled = true;
            step++;
            StepEvent();
            HideFinger();
        });
        StartCoroutine(ShowFinger());
    }

    IEnumerator ShowFinger() {
        yield return new WaitForSeconds(0.7f);
        if (finger == null)
        {
            finger = FingerTool.Create();
        }
        finger.ShowScale(corkScrew.transform.position + new Vector3(0.2f, 0, 0), Vector3.one, new Vector3(1.2f, 1.2f, 1f));
    }

    void StepEvent() {
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/cork2");
        corkScrew.transform.DOLocalMoveY(corkScrew.transform.localPosition.y + 5, 1f).OnComplete(delegate {
            // Steps 1 to 6 re-arm the button. Step 7 takes the else branch and pulls the cork.
            if (step <= 6)
            {
                finger.ShowScale(corkScrew.transform.position + new Vector3(0.2f, 0, 0), Vector3.one, new Vector3(1.2f, 1.2f, 1f));
                finger.gameObject.SetActive(true);
                corkScrew.enabled = true;
            }
            else {
                Sequence seq = DOTween.Sequence();
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/cork");
                // The corkscrew lifts to local y 220, slides to x 146.2, then drops to y -151.6,
                // each move taking half a second.
                seq.Append(corkScrew.transform.DOLocalMoveY(220, 0.5f)).Append(corkScrew.transform.DOLocalMoveX(146.2f, 0.5f)).
                    Append(corkScrew.transform.DOLocalMoveY(-151.6f, 0.5f)).OnComplete(delegate {
                        ShowParticle(corkScrew.transform);
                        StartCoroutine(CloseWindow());
                    });
                seq.Play();
            }
        });
    }

    IEnumerator CloseWindow() {
        yield return new WaitForSeconds(1f);
        Close();
        // The restaurant screen finishes tool4 here and starts the wine animation.
        RestaurantUI.Instance.FinishTool4();
    }

    /// <summary>
    /// This override only hides the hint finger.
    /// </summary>
    protected override void ClickCloseEvent()
    {
        
        HideFinger();
    }

    private void HideFinger()
    {
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
    }
}
