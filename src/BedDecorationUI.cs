/*
 * Runs a bed-decoration level. It plays the girl's opening Spine animation, then pops the tool
 * plate and scales in five tool buttons. It records each tool's completion in the inherited done
 * array. On LevelFinish it plays the ending and loads Map through the Loading scene. Tools 2 and 3
 * start grey and undraggable until FinishTool1 unlocks them after the bag step. Other classes
 * reach it through the static Instance set in Start, to unlock tools, switch sticker dragging and
 * swap the bed sheet sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine.SceneManagement;

public class BedDecorationUI : UIController
{
    /// <summary>
    /// tool1 to tool5 are looked up by name in initTools. tool6 is set in the inspector and reports
    /// completion for the third slot.
    /// </summary>
    BaseTool tool1, tool2, tool3, tool4, tool5;
    public BaseTool tool6;
    public Image tool2_image, tool3_image;
    public SpriteRenderer bed_Sheet;
    public Transform StickerMask;
    public Button tool2Ok, tool5Ok;
    public SkeletonAnimation girl;

    public static BedDecorationUI Instance;

    protected override void Start()
    {
        base.Start();
        Instance = this;
        initTools();
        SetButtonState(false);
        SetDialogState(false);
        // Each Ok button closes the second-level panel, reopens the main plate, finishes its tool
        // and shrinks itself; tool 2's button also locks the stickers again.
        tool2Ok.onClick.AddListener(() => 
        {
            secondTool.hideTools(0f, false);
            toolsPlate.popTools();
            tool2.finishTool();
            tool2Ok.transform.DOScale(0f, 1f);
            SetStickerDragState(false);
        });
        tool5Ok.onClick.AddListener(() => 
        {
            secondTool.hideTools(0f, false);
            toolsPlate.popTools();
            tool5.finishTool();
            tool5Ok.transform.DOScale(0f, 1f);
        });
        // Start loads bed sheet 1 with isFirst true, so the tool 5 Ok button stays hidden at
        // launch.
        PlayOpenAnim();
        SetBedSheet(1, true);

    }

    public void SetStickerDragState(bool state)
    {
        foreach (Transform child in StickerMask)
        {
            child.GetComponent<SpriteDrag>().enabled = state;
        }
    }

    public override void StartAnim()
    {
        base.StartAnim();
        PlayOpenAnim();
    }

    void PlayOpenAnim()
    {
        SetDialogState(true);
        StartCoroutine(PlayStartSound());
        // When the opening animation completes, the girl moves out to local x 12. ShowButton is
        // subscribed so the tool buttons grow in when the plate pops, and only then are the
        // buttons enabled.
        girl.AnimationState.SetAnimation(0, "lv1_opening", false).Complete += ((x) =>
        {
            girl.transform.DOLocalMoveX(12f, 1f);
            toolsPlate.OnPopTools += ShowButton;
            toolsPlate.popTools();
            SetButtonState(true);
            SetDialogState(false);
        });
    }

    IEnumerator PlayStartSound()
    {
        yield return new WaitForSeconds(0.2f);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level1/story1", 1f, 0f, true);
    }

    void PlayEndAnim()
    {
        toolsPlate.hideTools(0f);
        SetButtonState(false);
        // The girl returns to x 0 before the ending dialog and animation start; the scene change
        // waits for that animation to complete.
        girl.transform.DOLocalMoveX(0f, 1f).OnComplete(() =>
        {
            StartCoroutine(PlayEndSound());
            text.text = "This is great! Now this room looks totally like a girl's room, and now Mike will not be suspicious.\n";
            SetDialogState(true);
            girl.AnimationState.SetAnimation(0, "lv1_ending", false).Complete += ((x) =>
            {
                StartCoroutine(ChangeScene());
            });
        });
    }

    IEnumerator ChangeScene()
    {
        SetDialogState(false);
        // levelDone runs before the two-second wait. After it, the max available id is set to 1
        // and the Loading scene is told to open Map.
        levelDone();
        yield return new WaitForSeconds(2f);
        GameData.Instance.setMaxAvailableId(1);
        GameManager.Instance.HomeTOMap = false;
        LoadingManager.SCENE_NAME = "Map";
        SceneManager.LoadScene("Loading");
    }

    IEnumerator PlayEndSound()
    {
        yield return new WaitForSeconds(0.2f);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level1/Rebecca1", 1f, 0f, true);
    }

    protected override void InitToolName()
    {
        base.InitToolName();
        toolNames.Add("bag_icon");
        toolNames.Add("brush_icon");
        toolNames.Add("hammer_icon");
        toolNames.Add("dust_catcher_icon");
        toolNames.Add("bed_sheet_icon");
    }

    void initTools()
    {
        tool1 = getTool("tool1");
        // done slots are zero-based, from tool1 at done[0] to tool5 at done[4].
        tool1.OnFinished += (tool) => { done[0] = true; CheckFinish("tool1"); };

        tool2 = getTool("tool2");
        tool2_image.color = Color.gray;
        tool2.GetComponent<UGUIDrag>().enabled = false;
        tool2.OnFinished += (tool) => { done[1] = true; CheckFinish("tool2"); };

        tool3 = getTool("tool3");
        tool3_image.color = Color.gray;
        tool3.GetComponent<UGUIDrag>().enabled = false;
        // The third slot is completed by tool6, not tool3. tool3 is only the button that starts
        // grey and is unlocked; BedTool shows tool6 after its third nail.
        tool6.OnFinished += (tool) => { done[2] = true; CheckFinish("tool3"); };

        tool4 = getTool("tool4");
        tool4.OnFinished += (tool) => { done[3] = true; CheckFinish("tool4"); };

        tool5 = getTool("tool5");
        tool5.OnFinished += (tool) => { done[4] = true; CheckFinish("tool5"); };
    }

    public void CheckFinish(string name)
    {
        onToolDone(name);
    }

    private void ShowButton()
    {
        // Staggered pop-in with delays of 0, 0.3, 0.5, 0.8 and 1.1 seconds, each scale taking 0.5
        // seconds, so the last button settles at 1.6 seconds.
        tool1.gameObject.transform.DOScale(1f, 0.5f);
        tool2.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1f, 0.5f).SetDelay(1.1f);
    }

    public void FinishTool1()
    {
        // Called by BagItemManager once every bag item is stored. It locks tool 1's drag, then
        // whitens and enables tools 2 and 3.
        tool1.finishTool();
        tool1.GetComponent<UGUIDrag>().enabled = false;

        tool3_image.color = Color.white;
        tool3.GetComponent<UGUIDrag>().enabled = true;

        tool2_image.color = Color.white;
        tool2.GetComponent<UGUIDrag>().enabled = true;
    }

    public void FinishTool2()
    {
        tool2.finishTool();
        toolsPlate.popTools();
        secondTool.hideTools(0f, false);
    }

    public void SetBedSheet(int index,bool isFirst=false)
    {
        // On the first load, from Start or the Sheets tool, the Ok button stays hidden; picking a
        // sheet through BedItem shows and scales it in.
        if (!isFirst)
        {
            tool5Ok.gameObject.SetActive(true);
            tool5Ok.transform.DOScale(1f, 1f);
        }
            
        // Example: index 3 loads "ELVOTEC4008/Level1/Bed/bed_3.png".
        string path = string.Format("ELVOTEC4008/Level1/Bed/{0}.png", "bed_" + index);
        // The bed sheet sprite is replaced in the callback, with a centred pivot.
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, (obj) =>
        {
            bed_Sheet.sprite = obj;
        }, new Vector2(0.5f, 0.5f), false, null, true);
    }

    protected override void LevelFinish()
    {
        base.LevelFinish();
        PlayEndAnim();
        // Capture starts right after the ending is scheduled, while the girl is still moving back.
        ScreenShoot._instance.StartCapture();
    }

    protected override void EndParticle(string name)
    {
      
        base.EndParticle(name);
    }

    protected override void ToolFinishEvent(string name)
    {
        base.ToolFinishEvent(name);
        // Tool particles play at UIEffect's position every time a tool finishes.
        showToolParticles(UIEffect.position);
    }
}
