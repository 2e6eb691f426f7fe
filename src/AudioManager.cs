/*
 * Keeps one persistent audio object that plays background music, named looping tracks and one-shot
 * sounds, each loaded from Resources by path. The Instance getter creates it on first use, and
 * Awake keeps it across scene loads and adds the background source. The two dictionaries cache one
 * AudioSource per path, so repeat calls reuse and restart the same source.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;

    private AudioSource bgMusicSource;
    /// <summary>
    /// A non-persistent track lives on its own scene object. When that object is destroyed with its
    /// scene, the stored reference compares equal to null, and the next PlayMusic builds a new
    /// source.
    /// </summary>
    private Dictionary<string, AudioSource> musicSources = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> soundSources = new Dictionary<string, AudioSource>();

    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("AudioManager").AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        bgMusicSource = gameObject.AddComponent<AudioSource>();
    }

    #region 背景音乐
    public void PlayBgMusic(string path, bool loop)
    {
        bgMusicSource.Stop();
        bgMusicSource.clip = Resources.Load<AudioClip>(path);
        bgMusicSource.loop = loop;
        bgMusicSource.Play();
    }

    public void StopBgMusic()
    {
        bgMusicSource.Stop();
    }
    #endregion

    #region 循环音乐
    /// <summary>
    /// dontDestroy为false时，音乐随当前场景一起销毁
    /// </summary>
    public void PlayMusic(string path, float volume, bool isLoop, bool dontDestroy)
    {
        AudioSource source;
        if (!musicSources.TryGetValue(path, out source) || source == null)
        {
            // Persistent tracks share the manager's object. Others get a new object named from the
            // path, so "Sound/bg" becomes "Music_Sound_bg".
            GameObject owner = dontDestroy ? gameObject : new GameObject("Music_" + path.Replace('/', '_'));
            source = owner.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(path);
            musicSources[path] = source;
        }
        source.volume = volume;
        source.loop = isLoop;
        source.Play();
    }

    public void StopMusicByPath(string path)
    {
        AudioSource source;
        if (musicSources.TryGetValue(path, out source) && source != null)
        {
            source.Stop();
        }
    }
    #endregion

    #region 音效与语音
    /// <summary>
    /// isSound: true为音效，false为语音；每个路径一个AudioSource
    /// </summary>
    public void PlaySoundEffect(string path, float volume, float delay, bool isSound)
    {
        AudioSource source;
        // Sounds always live on the manager's persistent object, so a cached entry is reused
        // without a null check. Playing the same path again restarts it after the new delay.
        if (!soundSources.TryGetValue(path, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(path);
            soundSources[path] = source;
        }
        source.volume = volume;
        source.loop = false;
        source.PlayDelayed(delay);
    }

    public void StopSoundEffect(string path)
    {
        AudioSource source;
        if (soundSources.TryGetValue(path, out source))
        {
            source.Stop();
        }
    }
    #endregion

    public float GetSoundLength(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        // A path with no clip gives 0 instead of throwing.
        return clip != null ? clip.length : 0f;
    }
}
