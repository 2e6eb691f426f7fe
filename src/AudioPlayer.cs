/// <summary>
/// Single lazily created instance that turns file names into resource paths and hands play, stop
/// and length requests to AudioManager, gated by switches for background music, effects and voice.
/// Effects resolve under Sound/Effect/, background tracks under Sound/BgMusic/, and voices under
/// Sound/Voice/ plus LanguageManager's voice folder, or plus lan + "/" when lan is non-empty.
/// PlayBgMusic records the name even while music is off, so setting OnBgMusic true replays that
/// track and setting it false stops the current one. Stop and length calls ignore the switches,
/// except StopVoice, which acts only while voice is on.
/// </summary>
public class AudioPlayer
{
    private static AudioPlayer m_instance;
    private bool m_onBgMusic = true;
    private bool m_onSound = true;
    private bool m_onVoice = true;
    private string bgMusicName = string.Empty;

    public static AudioPlayer Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AudioPlayer();
            }
            return m_instance;
        }
    }

    //背景音乐开关
    public bool OnBgMusic
    {
        get { return m_onBgMusic; }
        set
        {
            m_onBgMusic = value;
            if (!m_onBgMusic)
            {
                AudioManager.Instance.StopBgMusic();
            }
            else
            {
                PlayBgMusic(bgMusicName);
            }
        }
    }
    //声音开关
    public bool OnSound
    {
        get { return m_onSound; }
        set
        {
            m_onSound = value;
        }
    }

    //语音开关
    public bool OnVoice
    {
        get { return m_onVoice; }
        set
        {
            m_onVoice = value;
        }
    }

    //方法
    #region 背景音乐功能函数
    protected string GetBgMusicPath(string fileName)
    {
        return "Sound/BgMusic/" + fileName;
    }
    //播放背景音乐
    public void PlayBgMusic(string fileName)
    {
        bgMusicName = fileName;
        if (OnBgMusic)
        {
            string path = GetBgMusicPath(fileName);
            AudioManager.Instance.PlayBgMusic(path, true);
        }
    }
    #endregion

    #region 普通音效功能函数
    protected string GetVoicePath(string fileName, string lan)
    {
        string languagePath = LanguageManager.instance.GetVoiceFolder();

        if(lan.Length!=0)
            languagePath = lan + "/";

        return "Sound/Voice/" + languagePath + fileName;
    }

    protected string GetSoundEffectPath(string fileName)
    {
        return "Sound/Effect/" + fileName;
    }

    public void PlayMusic(string fileName, float volume = 1.0f, bool isLoop = true, bool dontDestroy=false)
    {
        if (OnSound)
        {
            string path = GetSoundEffectPath(fileName);
            AudioManager.Instance.PlayMusic(path, volume, isLoop, dontDestroy);
        }
    }

    public void StopMusicByPath(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.StopMusicByPath(path);
    }

    public void PlaySound(string fileName, float volume = 1.0f , float delay=0f)
    {
        if (OnSound)
        {
            string path = GetSoundEffectPath(fileName);
            AudioManager.Instance.PlaySoundEffect(path, volume, delay, true);
        }
    }

    public float GetSoundLength(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
        return AudioManager.Instance.GetSoundLength(path);
    }

    public void StopSound(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.StopSoundEffect(path);
    }

    public float GetVoiceLength(string fileName, string lan="")
    {
        string path = GetVoicePath(fileName, lan);
        UnityEngine.Debug.Log("path: " + path);
        return AudioManager.Instance.GetSoundLength(path);
    }

    public void PlayVoice(string fileName, string lan = "", float volume = 1.0f, float delay=0f)
    {
        if (OnVoice)
        {
            string path = GetVoicePath(fileName, lan);
            UnityEngine.Debug.Log("path: " + path);
            AudioManager.Instance.PlaySoundEffect(path, volume,delay,false);
        }
    }

    public void PlayEnglishVoice(string filename)
    {
        string path = "Sound/Voice/English/" + filename;
        if (OnVoice)
            AudioManager.Instance.PlaySoundEffect(path, 1f, 0f, false);
    }
    public void StopVoice(string fileName, string lan = "")
    {
        if (OnVoice)
        {
            string path = GetVoicePath(fileName, lan);
            UnityEngine.Debug.Log("path: " + path);
            AudioManager.Instance.StopSoundEffect(path);
        }
    }
    #endregion

    /// <summary>
    /// UI中的按钮被点击后通过此函数播放声音
    /// </summary>
    public void PlayUIButtonSound()
    {
        PlaySound("UIbutton");
    }

    public void PlayWrongButtonSound()
    {
        PlaySound("");
    }
}
