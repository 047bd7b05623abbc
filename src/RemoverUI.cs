/*
 * Drives this level's UI: an opening story, five tools whose completions fill a shared done array,
 * a phone that rings after four tools, and a closing phone conversation before the level is marked
 * done. StartAnim leads into PlayOpenSound, which pops the tools. Each tool's OnFinished goes
 * through CheckFinish, and turning on the call toggle runs ClosePhone. The static Instance points
 * at the most recently started controller.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RemoverUI : UIController
{

    private BaseTool tool1;
    private BaseTool tool2;
    private BaseTool tool3;
    private BaseTool tool4;
    private BaseTool tool5;
    /// <summary>
    /// Set in the inspector. FininshTool3 swaps it in for tool3, and its completion counts as the
    /// third step.
    /// </summary>
    public BaseTool tool6;

    public Image tool5_image;



    public Transform phone;
    public Toggle call;
    private FingerTool finger;
    public Level4MakeUp role;
    public Animator girlPhone;
    public Animator boyPhone;
    public Animator openGirl;
    public SpriteRenderer boy_bg;
    public Text text_end;
    public GameObject dialogEnd;

    public MeshRenderer tooth;
    public GameObject preview;
    public static RemoverUI Instance = null;

    protected override void Start()
    {
        base.Start();
        Instance = this;
        initTools();
        this.SetButtonState(false);
        this.role.Level7MakeUp();
        // The toggle disables itself on its first change, so the ending runs at most once. Turning
        // it on hides the toggle's first child and starts ClosePhone.
        call.onValueChanged.AddListener((value) =>
        {
            call.enabled = false;
            if (finger)
            {
                finger.gameObject.SetActive(false);
            }
            if (value)
            {
                call.transform.GetChild(0).gameObject.SetActive(false);
                StartCoroutine(ClosePhone());
            }
        });
    }


    public override void StartAnim()
    {
        base.StartAnim();
        this.SetDialogState(true);
        this.openGirl.Play("lv7_opening");
        StartCoroutine(PlayOpenSound());
    }

    /// <summary>
    /// Waits 0.6 s before the story audio, then 17 s before moving the opening character away,
    /// hiding the dialog and popping the tools.
    /// </summary>
    private IEnumerator PlayOpenSound()
    {
        yield return new WaitForSeconds(0.6f);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level7/story7");
        yield return new WaitForSeconds(17f);
        this.openGirl.transform.DOLocalMoveX(-12, 1f);
        this.SetDialogState(false);
        // Subscribed before popTools so that ShowButton runs when the tools pop out.
        toolsPlate.OnPopTools += ShowButton;
        toolsPlate.popTools();
        this.SetButtonState(true);
        this.role.transform.DOLocalMoveX(1f, 1f);
    }


    protected override void InitToolName()
    {
        base.InitToolName();
        // Five icon names appended after the base names, one per tool.
        this.toolNames.Add("boxicon");
        this.toolNames.Add("combicon");
        this.toolNames.Add("soapicon");
        this.toolNames.Add("capicon");
        this.toolNames.Add("phoneicon");
    }

    private void initTools()
    {
        tool1 = getTool("tool1");
        // Each handler writes its slot in done before calling CheckFinish.
        tool1.OnFinished += (tool) =>
        {
            this.done[0] = true;
            CheckFinish("tool1");
            this.role.GetComponent<Animator>().Play("lv4_happy");
        };
        tool2 = getTool("tool2");
        tool2.OnFinished += (tool) =>
        {
            this.done[1] = true;
            CheckFinish("tool2");
            this.role.GetComponent<Animator>().Play("lv4_happy");
        };

        tool3 = getTool("tool3");
        // The third slot is filled by tool6's completion, which still reports as "tool3".
        tool6.OnFinished += (tool) =>
        {
            this.done[2] = true;
            this.role.GetComponent<Animator>().Play("lv4_happy");
            CheckFinish("tool3");
        };

        tool4 = getTool("tool4");
        tool4.OnFinished += (tool) =>
        {
            this.done[3] = true;
            CheckFinish("tool4");
            this.role.GetComponent<Animator>().Play("lv4_happy");
        };
        tool5 = getTool("tool5");
        // The phone tool stays gray until four tools are done.
        tool5_image.color = Color.gray;
        tool5.OnFinished += (tool) =>
        {
            this.done[4] = true;
            CheckFinish("tool5");
        };
    }

    /// <summary>
    /// Called once per finished tool; the phone starts ringing when the fourth tool is done.
    /// </summary>
    public void CheckFinish(string name)
    {
        onToolDone(name);
        // At exactly four finished tools, the ring sound loops and tool5 wobbles for 100 yoyo
        // loops of 0.1 s, about 10 s, after which the ring stops. tool5 then turns white.
        if (GetFinishTooCount == 4)
        {
            AudioManager.Instance.PlayMusic("BHUG4008/Sound/Level7/phonemsg",1f,true,false, true);
            tool5.transform.DOLocalRotate(new Vector3(0f, 0f, -4f), 0.1f).SetLoops(100,LoopType.Yoyo).OnComplete(()=> {
                AudioManager.Instance.StopMusicByPath("BHUG4008/Sound/Level7/phonemsg");
            });
            this.tool5_image.color = Color.white;
        }
    }

    private void ShowButton()
    {
        // Staggered scale-in with delays of 0, 0.3, 0.5, 0.8 and 1.1 seconds, each lasting 0.5 s.
        tool1.gameObject.transform.DOScale(1, 0.5f);
        tool2.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1, 0.5f).SetDelay(1.1f);
    }

    protected override void EndParticle(string name)
    {
        base.EndParticle(name);
        // tool2 gets no particles here or in ToolFinishEvent.
        if (name != "tool2")
        {
            showToolParticles(this.UIEffect.position);
        }
    }

    protected override void ToolFinishEvent(string name)
    {
        base.ToolFinishEvent(name);
        if (name != "tool2")
        {
            showToolParticles(this.UIEffect.position);
        }
    }

    public void FininshTool1()
    {
        this.tool1.finishTool();
        // The tooth mesh becomes visible when tool1 finishes.
        this.tooth.enabled = true;
    }



    public void FininshTool3()
    {
        // Hides tool3, shows tool6 in its place and changes the character's look.
        this.tool3.gameObject.SetActive(false);
        this.tool6.gameObject.SetActive(true);
        this.role.Level7Remover();
    }

    /// <summary>
    /// Ending sequence: hides the tools, buttons and character, waits 1 s, and swaps in a
    /// background. It shrinks the phone and slides both phone views in, then plays three voiced
    /// lines with fixed waits. levelDone follows, and the preview appears 2 s later.
    /// </summary>
    private IEnumerator ClosePhone()
    {
        toolsPlate.hideTools();
        this.SetButtonState(false);
        role.gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);
        // The sprite arrives through a callback, so the background may appear after the following
        // steps have started.
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4008/Bg/lv2_bg.png", (obj) =>
        {
            boy_bg.sprite = obj;
            this.boy_bg.gameObject.SetActive(true);
        });

        this.phone.DOScale(0, 0.5f);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/pop_up_close");
        girlPhone.transform.DOLocalMoveX(-1.97f, .5f);
        boyPhone.gameObject.SetActive(true);
        boyPhone.transform.DOLocalMoveX(2.54f, .5f);
        yield return new WaitForSeconds(.5f);
        this.text_end.text = "Rebecca, I’m so sorry about today, I can explain everything. I have nothing with Kayla. She likes me, but I don’t like her";
        this.boyPhone.Play("mike1");
        this.dialogEnd.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level7/Mike1");
        yield return new WaitForSeconds(8.5f);

        this.boyPhone.Play("Standby");
        this.text_end.text = "Can you stop being angry at me? I am so worried about you after you left all alone.";
        this.boyPhone.Play("mike2");
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level7/Mike2");
        yield return new WaitForSeconds(5f);


        // Mirrors the dialog bubble and its text for the reply line.
        this.dialogEnd.transform.localScale = new Vector3(-1, 1, 1);
        this.text_end.transform.localScale = new Vector3(-1, 1, 1);

        this.text_end.text = "Mike, I never blamed you. Can you give me some time to think about our relationship? Bye~";
        this.girlPhone.Play("lv7_e_rebecca");
        yield return new WaitForSeconds(.2f);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level7/Rebecca1");
        yield return new WaitForSeconds(5f);
        this.dialogEnd.SetActive(false);
        girlPhone.Play("lv7_e_rebecca_standby");

        this.levelDone();
        this.SetDialogState(false);
        yield return new WaitForSeconds(2f);
        this.preview.SetActive(true);
    }


    public void ShowPhone()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/pop_up_open");
        this.phone.DOScale(1, .5f).OnComplete(() =>
        {

            // The finger hint is created once and reused, and it points just right of and below
            // the call toggle.
            if (!this.finger)
                this.finger = FingerTool.Create();
            this.finger.gameObject.SetActive(true);
            this.finger.ShowScale(this.call.transform.position + new Vector3(0.2f, -0.2f, 0), Vector3.one,
                new Vector3(1.2f, 1.2f, 1f), 1f, -1);
        });
        // Runs at once, not after the scale tween finishes.
        tool5.GetComponent<CollisionTriggerTool>().removeIndicators();
    }

    public void StopPhone ()
    {
        // Stops the looped ring started in CheckFinish.
        AudioManager.Instance.StopMusicByPath("BHUG4008/Sound/Level7/phonemsg");
    }

}
