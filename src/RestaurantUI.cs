/*
 * Runs the restaurant level: an opening scene, five tools whose completion is reported to the base
 * controller, and a timed closing scene that ends by loading the map. Start must run first,
 * because tools and popups reach this class through the static Instance. MenuWindow reports
 * through FinishTool3, RedWineWindow through FinishTool4, and desk choices through SetDesk, while
 * the OK button confirms the desk and finishes tool2. LevelFinish pans the view and starts
 * PlayEndAnim.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RestaurantUI : UIController
{
    #region 工具组
    private BaseTool tool1;
    private BaseTool tool2;
    private BaseTool tool3;
    private BaseTool tool4;
    private BaseTool tool5;
    #endregion

    public Animator role;
    public Animator wine;
    public GameObject tableware;
    public GameObject foodGroup;
    public SpriteRenderer food1;
    public SpriteRenderer food2;
    public SpriteRenderer food3;
    public SpriteRenderer desk;
    public MeshRenderer deskMesh;
    public Transform gameLayer;
    public AudioClip bgMusic2;
    public Button ok;

    public List<Sprite> food_sp = new List<Sprite>();

    public static RestaurantUI Instance;

    protected override void Start()
    {
        base.Start();
        Instance = this;
        // Each tool's OnFinished is hooked here, before any tool can finish.
        initTools();
        SetButtonState(false);
        SetDialogState(false);
        ok.onClick.AddListener(delegate {
            // Confirms the chosen desk by restoring the main tool plate, hiding the desk choices
            // and completing tool2.
            toolsPlate.popTools();
            secondTool.hideTools(0f);
            tool2.finishTool();
            ok.transform.DOScale(0, 1f);
        });
    }

    public override void StartAnim()
    {
        base.StartAnim();
        SetDialogState(true);
        role.Play("mike1");
        StartCoroutine(PlayOpenSound());
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/story6");
    }

    IEnumerator PlayOpenSound() {
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/story6");
        yield return new WaitForSeconds(6.4f);
        role.Play("Standby");
        // Subscribed after the intro wait, so the pop right below already scales the tool buttons
        // in. The handler stays subscribed afterwards.
        toolsPlate.OnPopTools += ShowButton;
        toolsPlate.popTools();
        SetButtonState(true);
        SetDialogState(false);
    }

    protected override void InitToolName()
    {
        base.InitToolName();
        // These names go after whatever names the base adds.
        toolNames.Add("RemoteControlicon");
        toolNames.Add("popcornicon");
        toolNames.Add("drinkicon");
        toolNames.Add("candyicon");
        toolNames.Add("VRicon");
    }

    private void initTools() {
        tool1 = getTool("tool1");
        // Each handler marks its own slot in done, tool1 at 0 through tool5 at 4, and reports the
        // tool name to onToolDone.
        tool1.OnFinished += delegate (BaseTool tool)
        {
            done[0] = true;
            CheckFinish("tool1");
        };
        tool2 = getTool("tool2");
        tool2.OnFinished += delegate (BaseTool tool)
        {
            done[1] = true;
            CheckFinish("tool2");
        };
        tool3 = getTool("tool3");
        tool3.OnFinished += delegate (BaseTool tool)
        {
            done[2] = true;
            CheckFinish("tool3");
        };
        tool4 = getTool("tool4");
        tool4.OnFinished += delegate (BaseTool tool)
        {
            done[3] = true;
            CheckFinish("tool4");
        };
        tool5 = getTool("tool5");
        tool5.OnFinished += delegate (BaseTool tool)
        {
            done[4] = true;
            CheckFinish("tool5");
        };
    }

    public void CheckFinish(string name) {
        onToolDone(name);
    }

    private void ShowButton() {
        tool1.gameObject.transform.DOScale(1f, 0.5f);
        // Delays are 0, 0.3, 0.5, 0.8 and 1.1 seconds, so the last button reaches full size 1.6
        // seconds after the first starts.
        tool2.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1f, 0.5f).SetDelay(1.1f);
    }

    /// <summary>
    /// Indices are one-based: picks [4, 2, 7] show food_sp[3], food_sp[1] and food_sp[6]. The list
    /// needs at least three entries, and food_sp needs a sprite for the largest index.
    /// </summary>
    public void FinishTool3(List<int> food_index) {
        tool3.finishTool();
        foodGroup.SetActive(true);
        food1.sprite = food_sp[food_index[0] - 1];
        food2.sprite = food_sp[food_index[1] - 1];
        food3.sprite = food_sp[food_index[2] - 1];
    }

    public void FinishTool4() {
        tool4.finishTool();
        wine.Play("red_wine");
        StartCoroutine(WineFinish());
    }

    IEnumerator WineFinish() {
        // The red_wine clip gets 8.5 seconds before the finished animation starts.
        yield return new WaitForSeconds(8.5f);
        wine.Play("red_accomplish");
    }

    public void FinishTool5() {
        tool5.finishTool();
        tableware.SetActive(true);
    }

    public void SetDesk(int index, bool isfirst = false) {
        // The first call, from the desk tool, passes isfirst and skips the OK button. Later picks
        // show it and scale it up over one second.
        if (!isfirst)
        {
            ok.gameObject.SetActive(true);
            ok.transform.DOScale(1, 1f);
        }
        // The mesh desk is hidden now, and the sprite shows once the asynchronous load returns.
        deskMesh.enabled = false;
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4008/Level6/desk/desk_" + index + ".png", delegate (Sprite obj) {
            desk.sprite = obj;
        });
        // The particle fires at once, not when the sprite arrives.
        ShowLittleToolParticle(desk.transform.position);
    }

    protected override void LevelFinish()
    {
        toolsPlate.hideTools(0f);
        SetButtonState(false);
        AudioManager.Instance.StopBgMusic();
        AudioManager.Instance.PlayBgMusic(bgMusic2);
        // The layer and the role pan together for one second. The dialog and the end coroutine
        // start when the layer pan completes.
        gameLayer.DOLocalMoveX(-6.91f, 1f).OnComplete(delegate { 
            text.text = "Who is that girl? Why she is having dinner with Mike? I have to figure it out.";
            SetDialogState(true);
            role.Play("Kayla");
            StartCoroutine(PlayEndAnim());
        });
        role.transform.DOLocalMoveX(-0.97f, 1f);
    }

    /// <summary>
    /// The fixed waits of 0.1, 5.9, 2, 9.3, 4.5, 3 and 2 seconds add up to 26.8 seconds from start
    /// to scene load.
    /// </summary>
    IEnumerator PlayEndAnim() {
        yield return new WaitForSeconds(0.1f);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/Kayla 1");
        yield return new WaitForSeconds(5.9f);
        gameLayer.DOLocalMoveX(0, 1f);
        role.transform.DOLocalMoveX(0.48f, 0.5f);
        yield return new WaitForSeconds(2f);
        text.text = "Hi, Mike. Who is that girl? Why are you having dinner with her? Sorry, I forgot to introduce myself. I am Kayla, Mike's girlfriend.";
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/Kayla 2");
        yield return new WaitForSeconds(9.3f);
        text.text = "Excuse me, I have to leave.";
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/Rebecca1");
        yield return new WaitForSeconds(4.5f);
        text.text = "Rebecca,wait? I can explain everything.";
        // A negative x scale mirrors the dialog background and text for the reply line.
        dialogBg.transform.localScale = new Vector3(-1, 1, 1);
        text.transform.localScale = new Vector3(-1, 1, 1);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level6/Mike1");
        yield return new WaitForSeconds(3f);
        SetDialogState(false);
        levelDone();
        yield return new WaitForSeconds(2f);
        // Raises the stored max available id to 6 before leaving.
        GameData.Instance.setMaxAvailableId(6);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        // Set before LoadScene so the target scene name is already in place when the Loading scene
        // starts.
        LoadingManager.SCENE_NAME = "Map";
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Both overrides add tool particles at the UIEffect position after the base handling.
    /// </summary>
    protected override void EndParticle(string name)
    {
        base.EndParticle(name);
        showToolParticles(UIEffect.position);
    }

    protected override void ToolFinishEvent(string name)
    {
        base.ToolFinishEvent(name);
        showToolParticles(UIEffect.position);
    }
}
