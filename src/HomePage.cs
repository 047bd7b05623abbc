/*
 * Runs the home screen. It logs a screen event, waits one second, then plays the logo sound and
 * the Spine "show" animation. When that completes it loops "stand_by", grows the play button and
 * wires the menu buttons. Pressing play spins its icon, plays two sounds and a particle, and after
 * two seconds loads the Loading scene, which has been told to open StoryPage. The rate, store and
 * reset buttons open pop-up windows; rate and store pass callbacks that hide and re-show the
 * more-games button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Spine.Unity;

public class HomePage : MonoBehaviour
{
    public SkeletonGraphic logo;
    public Button playBtn;
    public Button logoBtn;
    public Button privacyBtn;
    public Button rateUs;
    public Button store;
    public Button reset;

    public MoreGameButton moreGame;

    private void Start()
    {
        EventHelper.sendScreenEvent("comb1.0_home", false);
        StartCoroutine(ShowLogo());
        logoBtn.onClick.AddListener(() =>
        {
            // Stopping first restarts the logo sound from the beginning instead of layering
            // copies.
            AudioManager.Instance.StopSoundEffect("ELVOTEC4008/Sound/Home/logo");
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Home/logo", 1f, 0f, true);
        });
    }

    private IEnumerator ShowLogo()
    {
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Home/logo", 1f, 0f, true);
        logo.gameObject.transform.DOScale(1f, 0.5f);
        logo.AnimationState.SetAnimation(0, "show", false).Complete += ((x) =>
        {
            logo.AnimationState.SetAnimation(0, "stand_by", true);
            playBtn.transform.DOScale(1f, 1f);
            // The menu listeners are added only here, after the logo animation completes.
            InitBtn();
        });
    }

    private void InitBtn()
    {
        playBtn.onClick.AddListener(() =>
        {
            // Disabling the button keeps repeated clicks from starting a second load.
            playBtn.enabled = false;
            playBtn.gameObject.transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 360), 1f, RotateMode.FastBeyond360);
            ClickPlay();
        });
        privacyBtn.onClick.AddListener(() => 
        {
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/UI/button", 1f, 0f, true);
            // Opens the privacy page in the system browser.
            Application.OpenURL("https://www.studio.example/privacy/");
        });
        rateUs.onClick.AddListener(()=> 
        {
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/UI/button", 1f, 0f, true);
            PopWindowMgr.Instance.Open<RateUS>("RateUs", WindowAnimationType.ScaleFromCenter, () => MoreGameState(false), null, () =>MoreGameState(true), false);
        });

        store.onClick.AddListener(() =>
        {
            PopWindowMgr.Instance.Open<StoreManager>("Store", WindowAnimationType.ScaleFromCenter, () => MoreGameState(false), null, () => MoreGameState(true),true);
        });

        reset.onClick.AddListener(() =>
        {
            var back = PopWindowMgr.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter, null, null, null, false);
            back.SetBgAndClick(BackType.Reset, string.Empty);
        });
    }

    void ClickPlay()
    {
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/UI/button", 1f, 0f, true);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4008/Sound/Home/play", 1f, 0.1f, true);
        GameObject particle = Instantiate(Resources.Load<GameObject>("ELVOTEC4008/Particle/particles_play_button"));
        // The particle is parented under the root Canvas without keeping its world position, then
        // placed on the play button.
        particle.transform.SetParent(GameObject.Find("/Canvas").transform,false);
        particle.transform.position = playBtn.transform.position;
        LoadingManager.SCENE_NAME = "StoryPage";
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2f);
        // HomeTOMap is set true here, while the level end sets it false before going to Map.
        GameManager.Instance.HomeTOMap = true;

        SceneManager.LoadSceneAsync("Loading");
    }

    public void MoreGameState(bool isShow)
    {
        moreGame.gameObject.SetActive(isShow);
    }
}
