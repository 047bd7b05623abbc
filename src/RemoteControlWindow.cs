/*
 * Drives the air-conditioner remote popup. A toggle switches the unit on or off, and two buttons
 * step a slider through a fixed six-step sequence, after which the window closes and reports tool1
 * to the cinema screen. Both buttons share one step counter and StepEvent, and StepEvent swaps
 * which one is visible so the user alternates between them. A hint finger points at the switch 0.7
 * seconds after Start and hides on the first toggle change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class RemoteControlWindow : PopWindow {

    public Button plugBtn;
    public Button subtractBtn;
    public Toggle switchBtn;
    public Slider slider;
    public GameObject close;
    public Text text;
    public SkeletonGraphic airCondition;

    private float progress;
    private FingerTool finger;
    /// <summary>
    /// Shared by both buttons and never reset by the toggle, so switching off and on again resumes
    /// the same sequence.
    /// </summary>
    private int step;


    public override void Start() {
        base.Start();
        progress = 0;
        step = 0;
        plugBtn.onClick.AddListener(delegate {
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
            step++;
            StepEvent();
        });
        subtractBtn.onClick.AddListener(delegate {
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
            step++;
            StepEvent();
        });
        switchBtn.onValueChanged.AddListener(delegate (bool value) {
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
            HideFinger();
            // Turning the unit on offers the plug button first. Turning it off hides both step
            // buttons and brings back the close object.
            if (value) {
                plugBtn.gameObject.SetActive(true);
                // Track 0 loops the running animation, while standby plays once.
                airCondition.AnimationState.SetAnimation(0, "animation", true);
                text.text = "ON";
                slider.gameObject.SetActive(true);
                close.SetActive(false);
            }
            else {
                airCondition.AnimationState.SetAnimation(0, "standby", false);
                text.text = "OFF";
                slider.gameObject.SetActive(false);
                close.SetActive(true);
                plugBtn.gameObject.SetActive(false);
                subtractBtn.gameObject.SetActive(false);
            }           
        });
        StartCoroutine(ShowFinger());
    }

    IEnumerator ShowFinger() {
        yield return new WaitForSeconds(0.7f);
        if (finger == null)
        {
            finger = FingerTool.Create();
        }
        finger.ShowScale(switchBtn.transform.position + new Vector3(0.2f, -0.2f, 0), Vector3.one, new Vector3(1.2f, 1.2f, 1f));
    }

    private void HideFinger() {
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

    private void StepEvent() {
        // Trace: plug gives 0.4, plug 0.8, subtract 0.55, subtract 0.2, plug 0.6, subtract 0.48,
        // then the window closes. Step values above 6 match no case.
        switch (step) {
            case 1:
                slider.value = 0.4f;
                break;
            case 2:
                slider.value = 0.8f;
                subtractBtn.gameObject.SetActive(true);
                plugBtn.gameObject.SetActive(false);
                break;
            case 3:
                slider.value = 0.55f;
                break;
            case 4:
                slider.value = 0.2f;
                subtractBtn.gameObject.SetActive(false);
                plugBtn.gameObject.SetActive(true);
                break;
            case 5:
                slider.value = 0.6f;
                subtractBtn.gameObject.SetActive(true);
                plugBtn.gameObject.SetActive(false);
                break;
            case 6:
                slider.value = 0.48f;
                // Both step buttons end up hidden, since plug was already hidden at step 5.
                subtractBtn.gameObject.SetActive(false);
                StartCoroutine(CloseWindow());
                break;
        }
    }

    IEnumerator CloseWindow() {
        yield return new WaitForSeconds(1f);
        Close();
        // Completion goes through the cinema screen's singleton, not the restaurant one.
        CinemaUI.Instance.FinishTool1();
    }
}
