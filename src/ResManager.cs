using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads images shipped in StreamingAssets into textures and sprites, from an object made on
/// first use and kept across scenes. A missing file is logged and its callback never runs.
/// </summary>
public class ResManager : MonoBehaviour
{
    private static ResManager m_instance;

    private readonly Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();

    public static ResManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject holder = new GameObject("ResManager");
                DontDestroyOnLoad(holder);
                m_instance = holder.AddComponent<ResManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Centre pivot, handed over on a later frame.
    /// </summary>
    public void LoadSpriteFromStreamingAsset(string path, Action<Sprite> onLoaded)
    {
        LoadSpriteFromStreamingAsset(path, onLoaded, new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// pivot is a fraction of the sprite's size. cache keeps the sprite under its path, and a
    /// later cached load of that path hands the same sprite over at once. onMissing runs when the
    /// file is missing. async hands the sprite over on a later frame, like a file read in a build.
    /// </summary>
    public void LoadSpriteFromStreamingAsset(string path, Action<Sprite> onLoaded, Vector2 pivot, bool cache = false, Action onMissing = null, bool async = true)
    {
        Sprite sprite;
        if (cache && m_sprites.TryGetValue(path, out sprite) && sprite != null)
        {
            onLoaded(sprite);
            return;
        }
        Load(path, async, onMissing, texture =>
        {
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot);
            if (cache)
            {
                m_sprites[path] = sprite;
            }
            onLoaded(sprite);
        });
    }

    /// <summary>
    /// Handed over on a later frame.
    /// </summary>
    public void LoadTexture2DFromStreamingAsset(string path, Action<Texture2D> onLoaded)
    {
        Load(path, true, null, onLoaded);
    }

    private void Load(string path, bool async, Action onMissing, Action<Texture2D> onLoaded)
    {
        IEnumerator load = ReadTexture(path, async, onMissing, onLoaded);
        if (async)
        {
            StartCoroutine(load);
        }
        else
        {
            load.MoveNext();
        }
    }

    private IEnumerator ReadTexture(string path, bool async, Action onMissing, Action<Texture2D> onLoaded)
    {
        if (async)
        {
            yield return null;
        }
        string file = FileUtil.streamingAssetPath + path;
        if (!File.Exists(file))
        {
            Debug.LogError("ResManager: no file " + file);
            if (onMissing != null)
            {
                onMissing();
            }
            yield break;
        }
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(file));
        onLoaded(texture);
    }
}
