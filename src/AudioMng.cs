/*
 * Plays background music and sound effects through two AudioSources, picking clips from
 * m_audioClips by EAudioClip value, so the array order must follow the enum. Awake registers the
 * single Instance. Start reads the saved sound setting and either starts the looping background or
 * disables both sources.
 */
using UnityEngine;

public class AudioMng : MonoBehaviour
{
    public AudioSource   m_mainAudioSource;
    public AudioSource   m_effectAudioSource;
    public AudioClip[]   m_audioClips;
     
    public static AudioMng Instance = null;


    /// <summary>
    /// Unlike playClipLoopMain, this does not check enabled before playing.
    /// </summary>
    public void playMainBg()
    {
        this.m_mainAudioSource.clip = m_audioClips[(int)GameDeclare.EAudioClip.e_mainBg];
        this.m_mainAudioSource.loop = true;
        this.m_mainAudioSource.Play();
       
    }

    public void playClipLoopMain(GameDeclare.EAudioClip clipType)
    {
        if(this.m_mainAudioSource.enabled == false)
        {
            return;
        }
        this.m_mainAudioSource.clip = m_audioClips[(int)clipType];
        this.m_mainAudioSource.loop = true;
        this.m_mainAudioSource.Play();
    }

    /// <summary>
    /// Assigning a new clip and calling Play cuts off any effect still playing on this source, so
    /// effects never overlap.
    /// </summary>
    public void playClipOnceEffect(GameDeclare.EAudioClip clipType)
    {
        if(this.m_effectAudioSource.enabled == false)
        {
            return;
        }
        this.m_effectAudioSource.clip = m_audioClips[(int)clipType];
        this.m_effectAudioSource.Play();
    }

    public void closeAllClip()
    {
        m_mainAudioSource.Stop();
        this.m_mainAudioSource.clip = null ;
        this.m_mainAudioSource.enabled = false;

        m_effectAudioSource.Stop();
        this.m_effectAudioSource.clip   = null;
        this.m_effectAudioSource.enabled = false;
    }

    /// <summary>
    /// This only re-enables both sources and starts no clip, so callers must play music again after
    /// opening.
    /// </summary>
    public void openAudio()
    {
        this.m_mainAudioSource.enabled = true;
        this.m_effectAudioSource.enabled = true;
    }

    // Use this for initialization
    void Start ()
    {
        if(PlayerData.Instance.getSoundSetting() == GameDeclare.ESoundState.e_open)    
        {
            playMainBg();
            this.m_effectAudioSource.enabled = true;
        }
        else
        {
            this.m_mainAudioSource.enabled = false;
            this.m_effectAudioSource.enabled = false;
        }
    }
	
    void Awake()
    {
        if (AudioMng.Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        AudioMng.Instance = this;
    }
}
