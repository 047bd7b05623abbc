using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boy dress-up level controller (level 2). It wires the five tools, brings them in once the level is
/// unlocked, and loads the map once every tool is done.
/// </summary>
public class BoyDressUI : UIController
{
    BaseTool tool1;
    BaseTool tool2;
    BaseTool tool3;
    BaseTool tool4;
    BaseTool tool5;

    public static BoyDressUI Instance;

    protected override void Start()
    {
        base.Start();
        // The shoes and flower windows reach this controller through Instance.
        Instance = this;
        initTools();
        SetButtonState(false);
        SetDialogState(false);
    }

    public override void StartAnim()
    {
        base.StartAnim();
        toolsPlate.OnPopTools += ShowButton;
        toolsPlate.popTools();
        SetButtonState(true);
    }

    void initTools()
    {
        tool1 = getTool("tool1");
        tool1.OnFinished += (tool) =>
        {
            done[0] = true;
            onToolDone("tool1");
        };
        tool2 = getTool("tool2");
        tool2.OnFinished += (tool) =>
        {
            done[1] = true;
            onToolDone("tool2");
        };
        tool3 = getTool("tool3");
        // Dropping tools 3 and 4 on their targets opens their windows, which finish them.
        ((CollisionTriggerTool)tool3).onHover.AddListener(() => Singleton<PopWindowMgr>.Instance.Open<ShoesWindow>(GameConfigs.Shoes_Windwo, WindowAnimationType.ScaleFromCenter));
        tool3.OnFinished += (tool) =>
        {
            done[2] = true;
            onToolDone("tool3");
        };
        tool4 = getTool("tool4");
        ((CollisionTriggerTool)tool4).onHover.AddListener(() => Singleton<PopWindowMgr>.Instance.Open<FlowerWindow>(GameConfigs.Flower_Window, WindowAnimationType.ScaleFromCenter));
        tool4.OnFinished += (tool) =>
        {
            done[3] = true;
            onToolDone("tool4");
        };
        tool5 = getTool("tool5");
        tool5.OnFinished += (tool) =>
        {
            done[4] = true;
            onToolDone("tool5");
        };
    }

    void ShowButton()
    {
        tool1.gameObject.transform.DOScale(1f, 0.5f);
        tool2.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1f, 0.5f).SetDelay(1.1f);
    }

    public void FinishTool3()
    {
        tool3.finishTool();
    }

    public void FinishTool4()
    {
        tool4.finishTool();
    }

    protected override void LevelFinish()
    {
        base.LevelFinish();
        toolsPlate.hideTools(0f);
        StartCoroutine(ChangeScene());
    }

    IEnumerator ChangeScene()
    {
        levelDone();
        yield return new WaitForSeconds(1.5f);
        // Unlocks map stage 2 before going through the Loading scene to Map.
        GameData.Instance.setMaxAvailableId(2);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        LoadingManager.SCENE_NAME = "Map";
        SceneManager.LoadScene("Loading");
    }
}
