using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects, music by path and one background music, from an object made on first use
/// and kept across scenes. Nothing starts while GameData's audio switch is off.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager m_instance;

    private AudioSource m_bgMusic;
    /// <summary>
    /// Sources that can be stopped by the path they were started with.
    /// </summary>
    private readonly Dictionary<string, List<AudioSource>> m_byPath = new Dictionary<string, List<AudioSource>>();

    public static AudioManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject holder = new GameObject("AudioManager");
                DontDestroyOnLoad(holder);
                m_instance = holder.AddComponent<AudioManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Plays the clip at Resources path once after delay seconds. With stoppable, StopSoundEffect
    /// with the same path cuts it short.
    /// </summary>
    public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f, bool stoppable = false)
    {
        Play(path, volume, false, delay, stoppable);
    }

    public void StopSoundEffect(string path)
    {
        StopByPath(path);
    }

    /// <summary>
    /// Plays the clip at Resources path, looping by default. restart stops what this path already
    /// plays first, instead of adding a second copy; without stoppable only its own end stops it.
    /// </summary>
    public void PlayMusic(string path, float volume = 1f, bool loop = true, bool restart = false, bool stoppable = true)
    {
        if (restart)
        {
            StopByPath(path);
        }
        Play(path, volume, loop, 0f, stoppable);
    }

    public void StopMusicByPath(string path)
    {
        StopByPath(path);
    }

    /// <summary>
    /// Replaces the background music, so only one plays at a time.
    /// </summary>
    public void PlayBgMusic(AudioClip clip, bool loop = true)
    {
        if (m_bgMusic == null)
        {
            m_bgMusic = gameObject.AddComponent<AudioSource>();
        }
        m_bgMusic.Stop();
        m_bgMusic.clip = clip;
        m_bgMusic.loop = loop;
        if (clip != null && GameData.Instance.AudioOn)
        {
            m_bgMusic.Play();
        }
    }

    public void StopBgMusic()
    {
        if (m_bgMusic != null)
        {
            m_bgMusic.Stop();
        }
    }

    /// <summary>
    /// Each sound gets a source of its own, removed when a one-shot clip has played out.
    /// </summary>
    private void Play(string path, float volume, bool loop, float delay, bool stoppable)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null || !GameData.Instance.AudioOn)
        {
            return;
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        if (delay > 0f)
        {
            StartCoroutine(PlayLater(source, delay));
        }
        else
        {
            source.Play();
        }
        if (!loop)
        {
            Destroy(source, delay + clip.length);
        }
        if (stoppable)
        {
            List<AudioSource> sources;
            if (!m_byPath.TryGetValue(path, out sources))
            {
                sources = new List<AudioSource>();
                m_byPath[path] = sources;
            }
            sources.RemoveAll(s => s == null);
            sources.Add(source);
        }
    }

    private IEnumerator PlayLater(AudioSource source, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (source != null)
        {
            source.Play();
        }
    }

    private void StopByPath(string path)
    {
        List<AudioSource> sources;
        if (!m_byPath.TryGetValue(path, out sources))
        {
            return;
        }
        foreach (AudioSource source in sources)
        {
            if (source != null)
            {
                source.Stop();
                Destroy(source);
            }
        }
        m_byPath.Remove(path);
    }
}
