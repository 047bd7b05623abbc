/*
 * Drives the car level from intro to scene change. Start registers the static Instance, wires each
 * of the five tools' finish events to its done flag and hides the buttons and dialog. StartAnim
 * plays the opening animation, and a timed coroutine then plays sounds, shows the story dialog,
 * swaps the opening animator for the car and pops the tool plate, whose callback scales the tool
 * buttons in. Popup windows report completion through the FinishTool methods, which finish the
 * tool and update CarManager. LevelFinish plays the car animations, unlocks the next map entry and
 * loads the Map through the Loading scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarUI : UIController {


    BaseTool tool1;
    BaseTool tool2;
    BaseTool tool3;
    BaseTool tool4;
    BaseTool tool5;

    public Animator car;
    public Animator open;

    public CarManager carManager;
    /// <summary>
    /// Set in Start; CarTool and the popup windows reach CarUI only through this field, so they
    /// depend on Start having run.
    /// </summary>
    public static CarUI Instance;

    #region UIController

    protected override void Start()
    {
        base.Start();
        Instance = this;
        initTools();
        SetButtonState(false);
        SetDialogState(false);
    }

    public override void StartAnim()
    {
        base.StartAnim();
        PlayAnim();
    }
    void PlayAnim()
    {
        open.Play("lv3_open");
        StartCoroutine(PlayOpenSound());
    }

    /// <summary>
    /// The timeline is broken-car sound at 0.2s, then dialog and story sound 9.6s later, then the
    /// car and tools 10s after that, about 19.8s after StartAnim.
    /// </summary>
    IEnumerator PlayOpenSound()
    {
        yield return new WaitForSeconds(0.2f);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level3/car_broken");
        yield return new WaitForSeconds(9.6f);
        SetDialogState(true);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level3/story3");
        yield return new WaitForSeconds(10f);
        open.gameObject.SetActive(false);
        carManager.gameObject.SetActive(true);
        // The callback is subscribed before popTools is called, so it is already registered when
        // the plate raises OnPopTools.
        toolsPlate.OnPopTools += ShowButton;
        toolsPlate.popTools();
        SetDialogState(false);
        SetButtonState(true);
    }

    protected override void InitToolName()
    {
        base.InitToolName();
        // These names are appended after whatever the base InitToolName added, in tool1 to tool5
        // order.
        toolNames.Add("combicon");
        toolNames.Add("jackicon");
        toolNames.Add("shoesicon");
        toolNames.Add("flowericon");
        toolNames.Add("phoneicon");
    }

    void initTools()
    {
        tool1 = getTool("tool1");
        // Each handler sets its own slot of done (tool number minus one) before CheckFinish, so
        // done must hold at least five entries.
        tool1.OnFinished += (tool) =>
        {
            done[0] = true;
            CheckFinish("tool1");
        };
        tool2 = getTool("tool2");
        tool2.OnFinished += (tool) =>
        {
            done[1] = true;
            CheckFinish("tool2");
        };
        tool3 = getTool("tool3");
        tool3.OnFinished += (tool) =>
        {
            done[2] = true;
            CheckFinish("tool3");
        };
        tool4 = getTool("tool4");
        tool4.OnFinished += (tool) =>
        {
            done[3] = true;
            CheckFinish("tool4");
        };
        tool5 = getTool("tool5");
        tool5.OnFinished += (tool) =>
        {
            done[4] = true;
            CheckFinish("tool5");
        };
    }

    public void CheckFinish(string name)
    {
        onToolDone(name);
    }

    void ShowButton()
    {
        // Each button grows over 0.5s, and the delays of 0, 0.3, 0.5, 0.8 and 1.1s stagger them
        // one after another.
        tool1.gameObject.transform.DOScale(1f, 0.5f);
        tool2.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1f, 0.5f).SetDelay(1.1f);
    }
    /// <summary>
    /// tool2 gets its extra effect from the ToolFinishEvent and EndParticle overrides below rather
    /// than from one of these window callbacks.
    /// </summary>
    public void FinishTool1()
    {
        tool1.finishTool();
        carManager.SetElectric(-1);
    }
    public void FinishTool3()
    {
        tool3.finishTool();
        carManager.SetGlass();
    }
    public void FinishTool4()
    {
        tool4.finishTool();
        carManager.SetLight();
    }
    /// <summary>
    /// The gas window's completion also hides the electric slot, just as FinishTool1 does.
    /// </summary>
    public void FinishTool5()
    {
        tool5.finishTool();
        carManager.SetElectric(-1);
    }
    protected override void ToolFinishEvent(string name)
    {
        base.ToolFinishEvent(name);
        // Only tool2 adds particles, placed at UIEffect's position.
        if (name == "tool2")
        {
            showToolParticles(UIEffect.transform.position);
        }
    }
    protected override void EndParticle(string name)
    {
        base.EndParticle(name);
        if (name == "tool2")
        {
            showToolParticles(UIEffect.transform.position);
        }
    }
    protected override void LevelFinish()
    {
        base.LevelFinish();
        toolsPlate.hideTools(0f);
        carManager.GetComponent<Animator>().Play("car_starter");
        StartCoroutine(ChangeScene());
    }
    IEnumerator ChangeScene()
    {
        // car_starter runs for 2s before standby, and the scene changes 1.5s after levelDone.
        yield return new WaitForSeconds(2f);
        carManager.GetComponent<Animator>().Play("car_standby");
        levelDone();
        SetDialogState(false);
        yield return new WaitForSeconds(1.5f);
        GameData.Instance.setMaxAvailableId(3);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        // The target scene name is stored in a static field before the intermediate Loading scene
        // is loaded.
        LoadingManager.SCENE_NAME = "Map";
        SceneManager.LoadScene("Loading");
    }
    #endregion
}
