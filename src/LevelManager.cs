/*
 * Sets up a level scene by playing the assigned background music and loading the background sprite
 * from the inspector path, assigning it when the load calls back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public AudioClip bgMusic;
    public SpriteRenderer bg;
    public string path;
    void Start()
    {
        AudioManager.Instance.PlayBgMusic(bgMusic);
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, obj => { bg.sprite = obj; });

    }
}
