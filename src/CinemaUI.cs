/*
 * Controls a cinema level. It wires five drag tools to completion flags, runs the opening
 * dialogue, and then plays the ending and returns to the map. Tools 2 to 5 start grey and locked,
 * and FinishTool1 unlocks them. FinishTool2, FinishTool3 and FinishTool4 are called from the
 * popcorn window, the drink tool and the candy window. When the base controller calls LevelFinish,
 * a mask fades the screen and PlayEndAnim runs the ending dialogue. It then unlocks map entry 5
 * and loads the Loading scene with Map as the target.
 */
using System.Collections;
using Bones2D;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CinemaUI : UIController
{
    private BaseTool tool1;
    private BaseTool tool2;
    private BaseTool tool3;
    private BaseTool tool4;
    private BaseTool tool5;

    public GameObject popCorn;

    public Slot drink;

    public SpriteRenderer girl_glass;
    public SpriteRenderer boy_glass;

    public Level4MakeUp openGirl;
    public Level4MakeUp endGril;
    public Level4MakeUp girlhalf;

    public Animator boyHalf;
    public Animator openBoy;

    public Animator endboy;
    public Image mask;

    /// <summary>
    /// Static so popup windows and tools can report progress without holding a reference.
    /// </summary>
    public static CinemaUI Instance;

    protected override void Start()
    {
        base.Start();
        // Instance is set before initTools so it is ready before any tool can finish.
        Instance = this;

        initTools();

        SetButtonState(false);
        SetDialogState(false);

        // All three girl figures get the make-up and the eye-shadow texture stored in GameManager.
        // The half-body figure uses its own eye-shadow setter.
        endGril.SetMakeUp();
        endGril.SetStandByEyeShadow(Singleton<GameManager>.Instance.eyeshadowTexture);
        openGirl.SetMakeUp();
        openGirl.SetStandByEyeShadow(Singleton<GameManager>.Instance.eyeshadowTexture);
        girlhalf.SetMakeUp();
        girlhalf.SetGirlHalfEyeShadow(Singleton<GameManager>.Instance.eyeshadowTexture);
    }

    public override void StartAnim()
    {
        base.StartAnim();
        SetDialogState(true);
        openBoy.Play("mike1");
        // The dialogue coroutine ends by popping the tool plate, so the tools only appear after
        // about 13.7 seconds of waits.
        StartCoroutine(PlayOpenSound());
    }

    private IEnumerator PlayOpenSound()
    {
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level5/story5-Mike1");
        yield return new WaitForSeconds(3.7f);
        // A -1 x scale mirrors the bubble and text while the second speaker talks; a scale of 1
        // restores them.
        dialogBg.transform.localScale = new Vector3(-1, 1, 1);
        text.transform.localScale = new Vector3(-1, 1, 1);
        text.text = "Ok, this is the first time I am going to the cinema. I’m so excited!";
        openGirl.GetComponent<Animator>().Play("lv5_opening_rebecca1");
        openBoy.Play("Standby");
        yield return new WaitForSeconds(.4f);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level5/story5-Rebecca1");
        yield return new WaitForSeconds(4.1f);
        text.text = "Wow! The first time? Are you serious! Unbelievable! Let's go.";
        dialogBg.transform.localScale = new Vector3(1, 1, 1);
        text.transform.localScale = new Vector3(1, 1, 1);
        openBoy.Play("mike2");
        openGirl.GetComponent<Animator>().Play("lv4_2_girl_standby_lv4ending_standby");
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level5/story5-Mike2");
        yield return new WaitForSeconds(5.5f);

        // The handler is added before popTools so ShowButton runs when the plate pops.
        toolsPlate.OnPopTools += ShowButton;
        toolsPlate.popTools();
        SetDialogState(false);
        SetButtonState(true);
        openGirl.transform.DOLocalMoveX(-12, 1);
        openBoy.transform.DOLocalMoveX(-12, 1);
        // The background sprite loads asynchronously; bg changes whenever the callback fires,
        // possibly after the following lines.
        ResManager.Instance.LoadSpriteFromStreamingAsset("ELVOTEC4008/Bg/lv5_bg.png",
            obj => { bg.sprite = obj; }, new Vector2(.5f, .5f));
        yield return new WaitForSeconds(.5f);
        girlhalf.gameObject.SetActive(true);
        boyHalf.gameObject.SetActive(true);
    }

    protected override void InitToolName()
    {
        base.InitToolName();

        // Names are added in tool order, one icon per tool1 to tool5.
        toolNames.Add("RemoteControlicon");
        toolNames.Add("popcornicon");
        toolNames.Add("drinkicon");
        toolNames.Add("candyicon");
        toolNames.Add("VRicon");
    }

    private void initTools()
    {
        tool1 = getTool("tool1");
        // Each handler sets its own slot in done, indexes 0 to 4, before reporting by name. done
        // must hold at least five entries.
        tool1.OnFinished += tool =>
        {
            done[0] = true;
            CheckFinish("tool1");
        };
        tool2 = getTool("tool2");
        tool2.OnFinished += tool =>
        {
            done[1] = true;
            CheckFinish("tool2");
        };
        tool3 = getTool("tool3");
        tool3.OnFinished += tool =>
        {
            done[2] = true;
            CheckFinish("tool3");
        };
        tool4 = getTool("tool4");
        tool4.OnFinished += tool =>
        {
            done[3] = true;
            CheckFinish("tool4");
        };
        tool5 = getTool("tool5");
        tool5.OnFinished += tool =>
        {
            done[4] = true;
            CheckFinish("tool5");
        };

        // Tool 1 stays usable; tools 2 to 5 stay grey and undraggable until FinishTool1.
        ChangeButtonState(Color.gray, false);
    }

    private void ChangeButtonState(Color color, bool drag)
    {
        // Child 0 of each tool holds the icon Image that is tinted. Disabling UGUIDrag stops the
        // tool from being dragged.
        tool2.transform.GetChild(0).GetComponent<Image>().color = color;
        tool2.GetComponent<UGUIDrag>().enabled = drag;
        tool3.transform.GetChild(0).GetComponent<Image>().color = color;
        tool3.GetComponent<UGUIDrag>().enabled = drag;
        tool4.transform.GetChild(0).GetComponent<Image>().color = color;
        tool4.GetComponent<UGUIDrag>().enabled = drag;
        tool5.transform.GetChild(0).GetComponent<Image>().color = color;
        tool5.GetComponent<UGUIDrag>().enabled = drag;
    }

    public void CheckFinish(string name)
    {
        onToolDone(name);
    }

    private void ShowButton()
    {
        // Staggered pops: the delays are 0, 0.3, 0.5, 0.8 and 1.1 seconds, each lasting half a
        // second.
        tool1.gameObject.transform.DOScale(1, 0.5f);
        tool2.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1, 0.5f).SetDelay(1.1f);
    }

    public void FinishTool1()
    {
        tool1.finishTool();
        boyHalf.Play("standby_cold2");
        girlhalf.GetComponent<Animator>().Play("lv5_rebecca_comfortable");
        // Unlocking the other tools here makes tool 1 a prerequisite for tools 2 to 5.
        ChangeButtonState(Color.white, true);
    }

    public void FinishTool2()
    {
        tool2.finishTool();
        popCorn.SetActive(true);
    }

    public void FinishTool3()
    {
        tool3.finishTool();
        drink.displayIndex = 0;
    }

    public void FinishTool4()
    {
        tool4.finishTool();
    }

    protected override void LevelFinish()
    {
        popCorn.SetActive(false);
        toolsPlate.hideTools(0);
        SetButtonState(false);
        mask.gameObject.SetActive(true);
        // The mask passes through four one-second fades toward half opacity, then goes fully
        // opaque in one second. After about five seconds the ending starts behind the black
        // screen.
        mask.DOFade(.5f, 1).SetLoops(4).OnComplete(() =>
        {
            mask.DOFade(1, 1).OnComplete(() => { StartCoroutine(PlayEndAnim()); });
        });
    }

    private IEnumerator PlayEndAnim()
    {
        // The background and half-body figures change while the mask is opaque, so the swap is
        // hidden.
        ResManager.Instance.LoadSpriteFromStreamingAsset("ELVOTEC4008/Bg/lv5_bg2.png",
            obj => { bg.sprite = obj; }, new Vector2(.5f, .5f));
        boyHalf.gameObject.SetActive(false);
        girlhalf.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        mask.gameObject.SetActive(false);
        endGril.gameObject.SetActive(true);
        endboy.gameObject.SetActive(true);
        endboy.Play("mike1_ending");
        text.text = "Rebecca, what happen? Why are you crying?";
        SetDialogState(true);
        yield return new WaitForSeconds(.1f);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level5/Mike1");
        yield return new WaitForSeconds(3.5f);
        endboy.Play("StandBy");
        dialogBg.transform.localScale = new Vector3(-1, 1, 1);
        text.transform.localScale = new Vector3(-1, 1, 1);
        text.text = "I'm ok. This movie is so touching.";
        endGril.GetComponent<Animator>().Play("lv5_ending_rebecca");
        yield return new WaitForSeconds(.3f);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level5/Rebecca1");
        yield return new WaitForSeconds(4.5f);
        dialogBg.transform.localScale = new Vector3(1, 1, 1);
        text.transform.localScale = new Vector3(1, 1, 1);
        text.text = "You're so cute. Don't cry anymore. I am going to take you to enjoy some delicious food now.";
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Level5/Mike2");
        endboy.Play("mike2_ending");
        endGril.GetComponent<Animator>().Play("lv5_ending_rebecca2_standby");
        yield return new WaitForSeconds(6);
        SetDialogState(false);
        // Progress is saved and the scene changes two seconds after levelDone, so its effects can
        // play first.
        levelDone();
        yield return new WaitForSeconds(2);
        GameData.Instance.setMaxAvailableId(5);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        // SCENE_NAME is set before loading so the Loading scene knows to continue to Map.
        LoadingManager.SCENE_NAME = "Map";
        SceneManager.LoadScene("Loading");
    }

    protected override void EndParticle(string name)
    {
        base.EndParticle(name);

        // Both overrides add the same particle burst at the UIEffect position after the base
        // behaviour.
        showToolParticles(this.UIEffect.position);
    }

    protected override void ToolFinishEvent(string name)
    {
        base.ToolFinishEvent(name);
        showToolParticles(UIEffect.position);
    }
}
