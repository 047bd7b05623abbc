/*
 * Runs the makeup level from start to finish. Start registers the tools and wires the OK and next
 * buttons. StartAnim plays the opening animation, and a timed coroutine then brings in the tool
 * plate and the staggered tool buttons. Each finished tool marks its slot in the base class's done
 * array and reports to onToolDone. LevelFinish copies the stored choices onto the standby
 * character and shows a pulsing next button. That button leads to the dress scene; dressing the
 * character plays the timed ending dialogue and then loads the map through the Loading scene.
 */
using Bones2D;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MakeUpUI : UIController
{
    /// <summary>
    /// tool1 to tool5 are looked up by name in initTools. tool6 is assigned in the inspector and
    /// takes tool1's place after FinishTool1.
    /// </summary>
    private BaseTool tool1,tool2,tool3,tool4,tool5;
    public BaseTool tool6;
    public GameObject dress;
    public Button Ok1, Ok2, next;
    public Animator boyEnd;
    public Level4MakeUp role;
    public Level4MakeUp role_standby;
    public SkeletonAnimation openGirl;
    public Image girl_bg;
    private FingerTool finger;
    /// <summary>
    /// Set in Start, so it holds the last instance that started. MouthItem reaches Ok2 and role
    /// through it.
    /// </summary>
    public static MakeUpUI Instance;
    protected override void Start()
    {
        base.Start();
        Instance = this;

        initTools();
        SetButtonState(false);
        SetDialogState(false);
        // Shrinks the button, completes tool6, hides the secondary tools and pops the plate back.
        Ok1.onClick.AddListener(() => {
            Ok1.transform.DOScale(0, 1);
            tool6.finishTool();
            secondTool.hideTools(0, false);
            toolsPlate.popTools();
        });

        // Does the same for tool4. MouthItem reveals this button when a lip color is picked.
        Ok2.onClick.AddListener(() => {
            Ok2.transform.DOScale(0, 1);
            tool4.finishTool();
            secondTool.hideTools(0, false);
            toolsPlate.popTools();
        });

        next.onClick.AddListener(() => {
            ShowDressBG();
        });
    }

    public override void StartAnim()
    {
        base.StartAnim();

        SetDialogState(true);
        openGirl.AnimationState.SetAnimation(0, "lv4_opening", false);
        StartCoroutine(PlayOpenSound());
    }

    /// <summary>
    /// Timeline: the voice plays at 0.4 s, and 6.5 s later (6.9 s in) the opening character slides
    /// out. ShowButton is subscribed before popTools, so the buttons scale in when the plate pops.
    /// </summary>
    private IEnumerator PlayOpenSound()
    {
        yield return new WaitForSeconds(0.4f);
        AudioManager.Instance.PlaySoundEffect(Constants.GAME_ID + "/Sound/Level4/story4");
        yield return new WaitForSeconds(6.5f);
        openGirl.gameObject.transform.DOLocalMoveX(-12, 1);
        toolsPlate.OnPopTools += ShowButton;
        toolsPlate.popTools();
        SetDialogState(false);
        SetButtonState(true);
        role.transform.DOLocalMoveX(1, 1);
    }

    protected override void InitToolName()
    {
        base.InitToolName();
        // Appended after the base names, in tool order.
        toolNames.Add("curler_icon");
        toolNames.Add("puff-icon");
        toolNames.Add("brush_icon");
        toolNames.Add("lipstick_icon");
        toolNames.Add("necklace_icon");
    }

    private void initTools()
    {
        tool1 = getTool("tool1");
        // Slot 0 is completed by tool6, not tool1. tool1 gets no handler, because FinishTool1
        // swaps it for tool6.
        tool6.OnFinished += (tool) => {
            done[0] = true;
            CheckFinish("tool1");
            role.GetComponent<Animator>().Play("lv4_happy");
        };
        tool2 = getTool("tool2");
        tool2.OnFinished += (tool) => {
            done[1] = true;
            CheckFinish("tool2");
            role.GetComponent<Animator>().Play("lv4_happy");
        };
        tool3 = getTool("tool3");
        tool3.OnFinished += (tool) => {
            done[2] = true;
            CheckFinish("tool3");
            role.GetComponent<Animator>().Play("lv4_happy");
        };
        tool4 = getTool("tool4");
        tool4.OnFinished += (tool) => { 
            done[3] = true;
            CheckFinish("tool4");
            role.GetComponent<Animator>().Play("lv4_happy");
        };
        tool5 = getTool("tool5");
        tool5.OnFinished += (tool) => {
            done[4] = true;
            CheckFinish("tool5");
            role.GetComponent<Animator>().Play("lv4_happy");
        };
    }

    public void CheckFinish(string name)
    {
        onToolDone(name);
    }

    private void ShowButton()
    {
        // Delays of 0, 0.3, 0.5, 0.8 and 1.1 s with 0.5 s tweens, so the last button is full size
        // at 1.6 s.
        tool1.gameObject.transform.DOScale(1, 0.5f);
        tool2.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1, 0.5f).SetDelay(1.1f);
    }    

    public void FinishTool1()
    {
        tool1.gameObject.SetActive(false);
        tool6.gameObject.SetActive(true);
        role.GetComponent<Animator>().Play("lv4_happy");
    }

    /// <summary>
    /// Shows the eye choices on the main character as soon as tool3 completes.
    /// </summary>
    public void FinishTool3()
    {
        tool3.finishTool();
        role.SetEyelash(GameManager.Instance.eyeLashIndex);
        role.SetEyeLine(GameManager.Instance.eyeLineIndex);
        role.SetBlusher(GameManager.Instance.blusherIndex);
        role.SetEyeShadow(GameManager.Instance.eyeshadowTexture);
    }

    protected override void LevelFinish()
    {
        base.LevelFinish();
        FinishGame();
    }

    private void FinishGame()
    {
        // The standby character gets its own eye shadow placement through SetStandByEyeShadow.
        role_standby.SetEyelash(GameManager.Instance.eyeLashIndex);
        role_standby.SetEyeLine(GameManager.Instance.eyeLineIndex);
        role_standby.SetBlusher(GameManager.Instance.blusherIndex);
        role_standby.SetStandByEyeShadow(GameManager.Instance.eyeshadowTexture);
        role_standby.SetMouth(GameManager.Instance.lipColorIndex);
        role_standby.SetBlusher(GameManager.Instance.blusherIndex);
        role_standby.SetHairColor(GameManager.Instance.hairColorIndex);
        SetButtonState(false);
        toolsPlate.hideTools();
        next.gameObject.SetActive(true);
        // Loops -1 means the yoyo between the current scale and 1.2 repeats until the object is
        // hidden.
        next.transform.DOScale(1.2f, 1).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// The finger hint is created once, after the standby character has slid in. The girl
    /// background uses the texture from ScreenShoot when one is returned, and otherwise loads the
    /// bundled lv4_bg1 image.
    /// </summary>
    private void ShowDressBG()
    {
        next.gameObject.SetActive(false);
        role.gameObject.SetActive(false);
        role_standby.transform.DOLocalMoveX(1, 1).OnComplete(() =>
        {
            if (finger == null)
            {
                finger = FingerTool.Create();               
            }
            finger.ShowTips(dress.transform.position, role_standby.transform.position + new Vector3(0, 5, 0), 2, -1);
        });
        dress.transform.parent.gameObject.SetActive(true);
        Texture2D bgTex = ScreenShoot._instance.LoadTexture();
        if (bgTex != null)
        {
            girl_bg.sprite = Sprite.Create(bgTex, new Rect(0, 0, bgTex.width, bgTex.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            ResManager.Instance.LoadSpriteFromStreamingAsset(Constants.GAME_ID + "/Bg/lv4_bg1.jpg", new System.Action<Sprite>((Sprite obj) => {
                girl_bg.sprite = obj;
            }), new Vector2(0.5f, 0.5f));
        }
        girl_bg.gameObject.SetActive(true);
        ResManager.Instance.LoadSpriteFromStreamingAsset(Constants.GAME_ID + "/Bg/lv4_bg2.png", new System.Action<Sprite>((Sprite obj) => {
            bg.sprite = obj;
        }), new Vector2(0.5f, 0.5f));
    }

    public void HideLight()
    {
        dress.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void DressGirl()
    {
        finger.gameObject.SetActive(false);
        dress.SetActive(false);
        dress.GetComponent<CollisionTriggerTool>().removeIndicators();
        // CanDress must be set before SetDress, because SetDress only acts while the flag is true.
        GameManager.Instance.CanDress = true;
        role_standby.SetDress();
        ShowLittleToolParticle(role_standby.transform.position + new Vector3(0, 5, 0));
        StartCoroutine(EndAnim());
    }

    IEnumerator EndAnim()
    {
        AudioManager.Instance.PlaySoundEffect(Constants.GAME_ID + "/Sound/Level4/qiaomen");
        yield return new WaitForSeconds(0.5f);
        // Dialogue timeline. The bubble and the text are given the same x sign: -1 for the girl's
        // lines and 1 for the boy's.
        dress.transform.parent.GetComponent<RectTransform>().DOAnchorPosX(-180, 1);
        role_standby.transform.DOLocalMoveX(-1.76f, 1);
        yield return new WaitForSeconds(1);
        role_standby.GetComponent<Animator>().Play("lv4_ending_rebecca1");
        text.text = "That must be Mike.";
        dialogBg.transform.localScale = new Vector3(-1,1,1);
        text.transform.localScale = new Vector3(-1, 1, 1);
        SetDialogState(true);
        yield return new WaitForSeconds(0.1f);
        AudioManager.Instance.PlaySoundEffect(Constants.GAME_ID + "/Sound/Level4/Rebecca1");
        yield return new WaitForSeconds(2f);
        role_standby.GetComponent<Animator>().Play("lv4_2_girl_standby_lv4ending_standby");
        // The OnComplete runs 1 s into the following 4.5 s wait, so the first boy line shows about
        // 3.5 s before mike2.
        boyEnd.transform.DOLocalMoveX(1.56f, 1).OnComplete(() =>
        {
            text.text = "There was something wrong with my car. I’m sorry I’m late.";
            dialogBg.transform.localScale = new Vector3(1, 1, 1);
            text.transform.localScale = new Vector3(1, 1, 1);
            boyEnd.Play("mike1");
            AudioManager.Instance.PlaySoundEffect(Constants.GAME_ID + "/Sound/Level4/Mike1");
        });
        yield return new WaitForSeconds(4.5f);
        boyEnd.Play("mike2");
        text.text = "Your room is not bad. What a nice paint color, it’s very clean. I thought your room would be cool.";
        yield return new WaitForSeconds(2.9f);
        AudioManager.Instance.PlaySoundEffect(Constants.GAME_ID + "/Sound/Level4/Mike2");
        yield return new WaitForSeconds(6.5f);
        dialogBg.transform.localScale = new Vector3(-1, 1, 1);
        text.transform.localScale = new Vector3(-1, 1, 1);
        text.text = "So lucky I made changes to my room before he came over.";
        role_standby.GetComponent<Animator>().Play("lv4_ending_rebecca2");
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect(Constants.GAME_ID + "/Sound/Level4/Rebecca2");
        yield return new WaitForSeconds(5.5f);
        levelDone();
        SetDialogState(false);
        yield return new WaitForSeconds(2f);
        // Unlocks progress up to id 4, then stores "Map" in LoadingManager.SCENE_NAME before
        // loading the Loading scene.
        GameData.Instance.setMaxAvailableId(4);
        GameManager.Instance.HomeTOMap = false;
        LoadingManager.SCENE_NAME = "Map";
        SceneManager.LoadScene("Loading");
    }

    protected override void EndParticle(string name)
    {
        base.EndParticle(name);
        // Adds particles at UIEffect's position after the base handling. ToolFinishEvent below
        // does the same.
        showToolParticles(UIEffect.position);
    }

    protected override void ToolFinishEvent(string name)
    {
        base.ToolFinishEvent(name);
        showToolParticles(UIEffect.position);
    }
}
