using UnityEngine;

/// <summary>
/// Volumes, UI sounds and the music track. Created on first use and kept across scenes; it starts
/// with the sound and music switches saved by the options screen (GameConfig).
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("SoundManager");
                DontDestroyOnLoad(obj);
                m_Instance = obj.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    public SoundSet uiSounds;
    public float MainSoundVolume = 1f;
    public float MainMusicVolume = 1f;
    /// <summary>
    /// The volumes restored when the options screen switches sound or music back on.
    /// </summary>
    public float OldMainSoundVolume = 1f;
    public float OldMainMusicVolume = 1f;

    private AudioSource m_Music;
    private float m_FadeStart;
    private float m_FadeTime;

    void Awake()
    {
        uiSounds = gameObject.AddComponent<SoundSet>();
        m_Music = gameObject.AddComponent<AudioSource>();
        MainSoundVolume = GameConfig.GetConfigInt(GameConfig.KEY_SoundOnOff) == 0 ? OldMainSoundVolume : 0f;
        MainMusicVolume = GameConfig.GetConfigInt(GameConfig.KEY_MusicOnOff) == 0 ? OldMainMusicVolume : 0f;
    }

    /// <summary>
    /// Plays Resources "Music/name", fading in over fadeTime seconds (0 starts at full volume).
    /// </summary>
    public void PlayMusic(string name, bool loop, int fadeTime)
    {
        m_Music.clip = Resources.Load("Music/" + name, typeof(AudioClip)) as AudioClip;
        m_Music.loop = loop;
        m_FadeStart = Time.time;
        m_FadeTime = fadeTime;
        m_Music.volume = fadeTime > 0 ? 0f : MainMusicVolume;
        m_Music.Play();
    }

    public void StopMusic()
    {
        m_Music.Stop();
    }

    void Update()
    {
        float fade = m_FadeTime > 0 ? Mathf.Clamp01((Time.time - m_FadeStart) / m_FadeTime) : 1f;
        m_Music.volume = MainMusicVolume * fade;
    }
}
