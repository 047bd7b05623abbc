/*
 * Runs the level-select map. It plays map music, and shows a banner ad and a rate prompt when
 * allowed. It locks or unlocks level buttons from purchases and progress, then walks an arrow
 * marker along fixed waypoints to a clicked level before loading it through the Loading scene.
 * Start wires the buttons, fills the waypoint lists and then places the arrow, which must come
 * after InitPos because it indexes arrowPos. GameManager carries the arrow index and the HomeTOMap
 * flag across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapManager : MonoBehaviour
{
    public Button homeBtn;
    public MoreGameButton moreGame;

    public RectTransform arrow;
    public Sprite before;
    public Sprite after;

    public GameObject levelGroup, buildingGroup,bg_obj;
    public SpriteRenderer bg;
    public AudioClip bgMusic;
    public List<Sprite> levelBtnBg = new List<Sprite>();
    public List<Button> levelBtns = new List<Button>();
    /// <summary>
    /// One anchored position per level, at index level − 1, with seven entries.
    /// </summary>
    private List<Vector2> arrowPos = new List<Vector2>();
    /// <summary>
    /// The same points as arrowPos plus an extra bend at index 2, between levels 2 and 3, so paths
    /// crossing that gap go around it.
    /// </summary>
    private List<Vector2> movePos = new List<Vector2>();
    /// <summary>
    /// Set on the first level click and never cleared here, so every later click is ignored until
    /// the scene changes.
    /// </summary>
    private bool isClickLevel;
    private const float Duration = 0.5f;
    /// <summary>
    /// The 1-based level the arrow currently sits on.
    /// </summary>
    private int cur_level;
    /// <summary>
    /// Waypoint queue that Move consumes from the front.
    /// </summary>
    private List<Vector2> m_pathNodes = new List<Vector2>();

    private void Awake()
    {
        // The banner and the ad-driven music handlers are set up only when ads are not bought off
        // and the map was not reached by returning from a level; music starts either way.
        if (!PluginManager.Instance.IsAdRemovedByIAP && !Singleton<GameManager>.Instance.HomeTOMap)
        {
            Debug.Log("HomeToMAp"+ Singleton<GameManager>.Instance.HomeTOMap);
            PluginManager.Instance.adsPlugin.ShowAd((int)AdType.BANNER);
            PluginManager.Instance.adsPlugin.SetPosition((int)AdType.BANNER,AdTypeList.bannerPos);
            PluginManager.Instance.OnAdsRemoveHandler += PlayBGMHandler;
            PluginManager.Instance.OnAdsShowHandler += StopBGMHandler;
        }
        AudioManager.Instance.PlayBgMusic(this.bgMusic);
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added has no effect, so this unconditional removal
        // matches the conditional add in Awake.
        PluginManager.Instance.OnAdsRemoveHandler -= PlayBGMHandler;
        PluginManager.Instance.OnAdsShowHandler -= StopBGMHandler;
    }

    private void StopBGMHandler(AdType type)
    {
        // Only the ad type currently being shown pauses the music, and PlayBGMHandler resumes it
        // for that same type.
        if((int)type == (int)AdTypeList.curShowAdType){
            AudioManager.Instance.StopBgMusic();
        }
    }

    private void PlayBGMHandler(AdType type)
    {
        if((int)type == (int)AdTypeList.curShowAdType){
            AudioManager.Instance.PlayBgMusic(this.bgMusic);
        }
    }

    private void Start()
    {
        isClickLevel = false;
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4008/Bg/map_bg.png", (sprite) =>
        {
            this.bg.sprite = sprite;
        });
        EventHelper.sendScreenEvent("comb1.0_map");
        // Count is static, so it survives map reloads: visits 1 and 2 do nothing, and visit 3
        // opens the rate prompt and resets the count.
        Count++;
        if (Count >= 3)
        {
            // The first callback hides the more-games button and the last one shows it again,
            // keeping it off while the prompt is up.
            Singleton<PopWindowMgr>.Instance.Open<RateUS>("RateUs", WindowAnimationType.ScaleFromCenter,
                () =>
                {
                    moreGame.gameObject.SetActive(false);
                }, null, () =>
                {
                    moreGame.gameObject.SetActive(true);
                });
            Count = 0;
        }
        this.homeBtn.onClick.AddListener(() =>
        {
            var backWindow = Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow",WindowAnimationType.ScaleFromCenter,null);
            backWindow.SetBgAndClick(BackType.Home, String.Empty);
            AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
        });
        InitLevelBtn();
        // The arrow sprite switches once MaxAvailableId reaches 2.
        if (GameData.Instance.MaxAvailableId >= 2)
        {
            arrow.gameObject.GetComponent<Image>().sprite = after;
        }
        else
        {
            arrow.gameObject.GetComponent<Image>().sprite = before;
        }
        // Must run before the next line indexes arrowPos; curArrowIndex is 1-based and has to be
        // between 1 and 7.
        InitPos();
        cur_level = Singleton<GameManager>.Instance.curArrowIndex;
        arrow.anchoredPosition = arrowPos[Singleton<GameManager>.Instance.curArrowIndex - 1];
    }

    private void InitPos()
    {
        // These lists only grow, so InitPos must run once per instance.
        arrowPos.Add(new Vector2(-149.2f, -233f));
        arrowPos.Add(new Vector2(-16f, -148f));
        arrowPos.Add(new Vector2(-39f, -17f));
        arrowPos.Add(new Vector2(-159f, 50.3f));
        arrowPos.Add(new Vector2(-50.1f, 121.1f));
        arrowPos.Add(new Vector2(68.6f, 203.7f));
        arrowPos.Add(new Vector2(-57.1f, 288.4f));

        movePos.Add(new Vector2(-149.2f, -233f));
        movePos.Add(new Vector2(-16f, -148f));
        // The extra bend point between the level 2 and level 3 spots.
        movePos.Add(new Vector2(74f, -125f));
        movePos.Add(new Vector2(-39f, -17f));
        movePos.Add(new Vector2(-159f, 50.3f));
        movePos.Add(new Vector2(-50.1f, 121.1f));
        movePos.Add(new Vector2(68.6f, 203.7f));
        movePos.Add(new Vector2(-57.1f, 288.4f));
    }

    private static int Count = 0;

    /// <summary>
    /// Builds the waypoint path from cur_level to toLevel and starts Move. Clicking the current
    /// level skips movement and changes scene after Duration × 4 = 2 seconds.
    /// </summary>
    private void MoveArrow(int toLevel,string scenename)
    {
        isClickLevel = true;
        if (toLevel == cur_level)
        {
            StartCoroutine(ChangScene(scenename, Duration * 4f));
        }
        else
        {
            int start = Mathf.Min(cur_level, toLevel);
            int end = Mathf.Max(cur_level, toLevel);
            m_pathNodes.Clear();
            // A move between levels 1–2 and 3–7 uses movePos, whose extra bend shifts levels 3 and
            // up by one index, so the loop runs to end inclusive. For example, 2→4 takes
            // movePos[1..4]: level 2, bend, level 3, level 4.
            if ((cur_level <= 2 && toLevel >= 3) || (cur_level >= 3 && toLevel <= 2))
            {
                for (int i = start - 1; i <= end; i++)
                {
                    Vector2 r = movePos[i];
                    m_pathNodes.Add(r);
                }
            }
            else
            {
                // Moves on one side use arrowPos[start−1 .. end−1], so 4→6 gives levels 4, 5, 6.
                // The first node is the current spot, so the first leg covers no distance but
                // still takes Duration.
                for (int i = start - 1; i < end; i++)
                {
                    Vector2 r = arrowPos[i];
                    m_pathNodes.Add(r);
                }
            }
            // Paths are built low to high; reversing makes a backward move end on toLevel, so 6→4
            // becomes 6, 5, 4.
            if (toLevel<cur_level)
            {
                m_pathNodes.Reverse();
            }
            StartCoroutine(Move(toLevel, scenename));
        }
    }

    /// <summary>
    /// Tweens to one node per call, linearly over Duration, then starts a new coroutine for the
    /// rest. When the queue is empty it stores toLevel in both cur_level and GameManager, so the
    /// next map visit places the arrow there, and then starts the scene change.
    /// </summary>
    private IEnumerator Move(int toLevel,string sceneName)
    {
        if (m_pathNodes.Count > 0)
        {
            Vector2 node = m_pathNodes[0];
            m_pathNodes.RemoveAt(0);
            // Stops any tween still running on the arrow before the next leg starts.
            arrow.DOKill();
            yield return arrow.DOAnchorPos(node, Duration).SetEase(Ease.Linear).WaitForCompletion();
            StartCoroutine(Move(toLevel,sceneName));
        }
        else
        {
            cur_level = toLevel;
            Singleton<GameManager>.Instance.curArrowIndex = toLevel;
            StartCoroutine(ChangScene(sceneName, Duration*4f));
        }
    }

    IEnumerator ChangScene(string sceneName,float delay)
    {
        // The handlers are dropped before the delay, so ad events during the transition no longer
        // start or stop the music.
        PluginManager.Instance.OnAdsRemoveHandler -= PlayBGMHandler;
        PluginManager.Instance.OnAdsShowHandler -= StopBGMHandler;
        // Zooms the map layers to 1.2 over 1 second while the delay runs.
        levelGroup.transform.DOScale(1.2f, 1f);
        buildingGroup.transform.DOScale(1.2f, 1f);
        bg_obj.transform.DOScale(1.2f, 1f);
        yield return new WaitForSeconds(delay);
        // Makes the next Awake skip the banner setup.
        Singleton<GameManager>.Instance.HomeTOMap = true;
        // The target scene is passed through a static field, and the Loading scene is loaded in
        // its place.
        LoadingManager.SCENE_NAME = sceneName;
        SceneManager.LoadSceneAsync("Loading");
    }

    private void InitLevelBtn()
    {
        // Sprites and locks are applied before the listeners are added.
        SetBtnEnable();
        // Button i opens level i+1. Each listener marks its button with levelBtnBg[2] and disables
        // it. This needs at least seven buttons and four sprites.
        levelBtns[0].onClick.AddListener(() =>
        {
            if (!isClickLevel)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
                MoveArrow(1, "Level1_BedDecoration");
                levelBtns[0].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
                levelBtns[0].enabled = false;

                EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[0]);
            }
        });
        levelBtns[1].onClick.AddListener(() =>
        {
            if (!isClickLevel)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
                MoveArrow(2,"Level2_BoyDressUp");
                levelBtns[1].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
                levelBtns[1].enabled = false;
                EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[1]);
            }
        });
        levelBtns[2].onClick.AddListener(() =>
        {
            if (!isClickLevel)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
                MoveArrow(3,"Level3_Car");
                levelBtns[2].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
                levelBtns[2].enabled = false;
                EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[2]);
            }
        });
        levelBtns[3].onClick.AddListener(() =>
        {

            if (!isClickLevel)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
                MoveArrow(4,"Level4_FaceDecoration");
                levelBtns[3].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
                levelBtns[3].enabled = false;
                EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[3]);
            }
        });
        levelBtns[4].onClick.AddListener(() =>
        {
            if (!isClickLevel)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
                MoveArrow(5,"Level5_Cinema");
                levelBtns[4].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
                levelBtns[4].enabled = false;
                EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[4]);
            }
        });
        levelBtns[5].onClick.AddListener(() =>
        {
            if (!isClickLevel)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
                MoveArrow(6,"Level6_Restaurant");
                levelBtns[5].enabled = false;
                levelBtns[5].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
                EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[5]);
            }
        });
        levelBtns[6].onClick.AddListener(() =>
        {
            if (!isClickLevel)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button36");
                MoveArrow(7,"Level7_Remover");
                levelBtns[6].enabled = false;
                levelBtns[6].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
                EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[6]);
            }
        });
    }

    /// <summary>
    /// Button 0 is never touched here. Either purchase flag equal to 1 unlocks buttons 1 and up
    /// with levelBtnBg[1]. Otherwise levelClick[i] chooses between unlocked [1] and locked,
    /// disabled [0]. PlayerPrefs.GetInt returns 0 for a missing key, so having no purchase record
    /// leads to the progress branch.
    /// </summary>
    private void SetBtnEnable()
    {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL")) == 1 || PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_LEVELS")) == 1)
        {
            for (int i = 1; i < this.levelBtns.Count; i++)
            {
                levelBtns[i].gameObject.GetComponent<Image>().sprite = levelBtnBg[1];
                levelBtns[i].enabled = true;
            }
        }
        else
        {
            for (int i = 1; i < this.levelBtns.Count; i++)
            {
                if (Singleton<GameManager>.Instance.levelClick[i])
                {
                    levelBtns[i].gameObject.GetComponent<Image>().sprite = levelBtnBg[1];
                    levelBtns[i].enabled = true;
                }
                else
                {
                    levelBtns[i].gameObject.GetComponent<Image>().sprite = levelBtnBg[0];
                    levelBtns[i].enabled = false;
                }
            }
            // A newLevelIndex from 1 to 6 marks that button as new: its second child is shown and
            // it gets levelBtnBg[3]. Any other value shows no marker.
            if (Singleton<GameManager>.Instance.newLevelIndex>0 && Singleton<GameManager>.Instance.newLevelIndex < 7)
            {
                levelBtns[Singleton<GameManager>.Instance.newLevelIndex].transform.GetChild(1).gameObject.SetActive(true);
                levelBtns[Singleton<GameManager>.Instance.newLevelIndex].gameObject.GetComponent<Image>().sprite = levelBtnBg[3];
            }
        }
    }
}
