/*
 * Drives one side icon's lock state, which UnlockManager is asked for at start and again every
 * frame. A locked icon shows its lock image, and a Decorations icon also loses raycasts, button
 * and drag while locked. Clicking either opens the mini store for WaxSticks or shows a reward ad
 * for other types. A successful ad saves the unlock for CurrentClickItem and plays a shine effect.
 * The static CurrentClickItem is shared by all icons and carries the clicked icon to the save. The
 * first frame an icon is seen unlocked starts its controller's animation once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LockIcon : MonoBehaviour
{
    public LockType type;
    public string id;
    public GameObject lockImage;
    /// <summary>
    /// Set on click, and by a locked WaxSticks icon at start; unlock saves apply to this icon
    /// rather than to the one running the code.
    /// </summary>
    public static LockIcon CurrentClickItem;
    public UIController controller;
    public UnityEngine.UI.Image image;
    public UnityEngine.UI.Button imagebutton;
    public UGUIDrag drag;
    [HideInInspector]
    public bool isLock;
    private Button button;
    public Button map;
    private bool firstStartAnim = false;
    private bool firstSelect = false;
    // Use this for initialization
    void Start()
    {
        isLock = !UnlockManager.instance.GetSideIconUnlockStatus(this);
        if (type == LockType.Decorations)
        {
            image.raycastTarget = !isLock;
            if (imagebutton != null)
            {
                imagebutton.enabled = !isLock;
            }
            if (drag != null)
            {
                drag.enabled = !isLock;
            }
        }
        // A locked wax-sticks icon swaps its image and opens the store at start, without waiting
        // for a click.
        if (type == LockType.WaxSticks && isLock)
        {
            ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4008/Bg/lock_2.png", obj => { GetComponent<Image>().sprite = obj; });
            CurrentClickItem = this;
            Singleton<PopWindowMgr>.Instance.Open<MiniStoreManager>("MiniStore", WindowAnimationType.ScaleFromCenter);
        }


        // The icon's own Image is visible only while locked; this is set once here, while
        // lockImage is toggled every frame.
        GetComponent<Image>().enabled = isLock;
        firstStartAnim = true;
        firstSelect = true;
        // GetComponentInChildren also checks this object, so the icon's own Button is found first.
        button = GetComponentInChildren<Button>();
        if (button != null)
        {
            button.onClick.AddListener(() =>
            {
                // The button is disabled after one click, until a rewarded ad is skipped or fails.
                button.enabled = false;
                CurrentClickItem = this;
                if (type == LockType.WaxSticks)
                {
                    Singleton<PopWindowMgr>.Instance.Open<MiniStoreManager>("MiniStore", WindowAnimationType.ScaleFromCenter);
                }
                else
                {
                    ShowInterstitial();
                }
            });
        }
        if (map!=null)
        {
            map.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/button");
                var window = Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter);
                window.SetBgAndClick(BackType.Map, controller.GetLevelName);
            });
        }
    }
    void Update()
    {
        // Polled each frame so unlocks saved elsewhere take effect without an event.
        isLock = !UnlockManager.instance.GetSideIconUnlockStatus(this);
        lockImage.SetActive(isLock);
        if (type == LockType.Decorations)
        {
            image.raycastTarget = !isLock;
            if (imagebutton != null)
            {
                imagebutton.enabled = !isLock;
            }
            if (drag != null)
            {
                drag.enabled = !isLock;
            }
        }
        SetToolState();
    }
    void SetToolState()
    {
        if (controller != null)
        {
            // firstStartAnim limits StartAnim to one call, on the first frame the icon is seen
            // unlocked; an icon unlocked from the start triggers it on its first Update.
            if (firstStartAnim == true && isLock == false)
            {
                controller.StartAnim();
                firstStartAnim = false;
            }
        }
    }
    void ShowInterstitial()
    {
        // In the Windows editor the unlock is granted without showing an ad.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            ShowSecondToolParticle();
            UnlockManager.instance.SaveSideIconUnlock(CurrentClickItem);
        }
        else
        {
            PluginManager.Instance.ShowInterstitialRewardAd(delegate (bool obj)
            {
                // True saves the unlock and plays the effect; false re-enables the button so the
                // player can try again.
                if (obj == true)
                {
                    UnlockManager.instance.SaveSideIconUnlock(CurrentClickItem);
                    ShowSecondToolParticle();
                }
                else
                {
                    button.enabled = true;
                }
            });
        }
    }
    private void OnAdsRemovedHandler(AdType adType)
    {
        // Only the interstitial type is handled; for other types the subscription stays in place.
        if (adType == NativeAdsPanel.InterstitalPriority)
        {
            UnlockManager.instance.SaveSideIconUnlock(CurrentClickItem);
            PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
            ShowSecondToolParticle();
        }
    } 
    protected void ShowSecondToolParticle()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/shiny");
        GameObject particles = Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/toolshine"));
        // Parented to the icon's parent and placed at the icon's world position, then scaled to
        // 0.4.
        particles.transform.SetParent(transform.parent, false);
        particles.transform.position = transform.position;
        particles.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
    }

}
