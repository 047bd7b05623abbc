/*
 * Starts home-page ads and background music, and pauses the music around full-screen ads. The ad
 * handlers are subscribed only when ads have not been removed by purchase, and OnDestroy
 * unsubscribes them. Start loads the background sprite from the path field.
 */
using UnityEngine;

public class HomePageManager : MonoBehaviour
{
    public AudioClip bgMusic;
    public SpriteRenderer bg;
    public string path;

    private void Awake()
    {
        if (!PluginManager.Instance.IsAdRemovedByIAP)
        {
            PluginManager.Instance.adsPlugin.ShowAd(AdType.AD_SCREEN);
            PluginManager.Instance.adsPlugin.ShowAd(AdType.AD_BANNER);

            PluginManager.Instance.adsPlugin.SetPosition(AdType.AD_BANNER, Position.MIDDLE);

            // Both handlers react only to AD_SCREEN: the show event stops the music and the remove
            // event plays it again.
            PluginManager.Instance.OnAdsRemoveHandler += PlayBGMHandler;
            PluginManager.Instance.OnAdsShowHandler += StopBGMHandler;
        }

        // Music starts whether or not ads are shown.
        AudioManager.Instance.PlayBgMusic(bgMusic,true);
    }

    private void StopBGMHandler(AdType type)
    {
        if (type == AdType.AD_SCREEN)
        {
            AudioManager.Instance.StopBgMusic();
        }
    }

    private void PlayBGMHandler(AdType type)
    {
        if (type == AdType.AD_SCREEN)
            AudioManager.Instance.PlayBgMusic(bgMusic,true);
    }

    private void Start()
    {
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, (obj) =>
        {
            bg.sprite = obj;
        }, new Vector2(0.5f, 0.5f), false, null, true);
    }

    private void OnDestroy()
    {
        PluginManager.Instance.OnAdsRemoveHandler -= PlayBGMHandler;
        PluginManager.Instance.OnAdsShowHandler -= StopBGMHandler;
        Debug.Log("Remove");
    }
}
