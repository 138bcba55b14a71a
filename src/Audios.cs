/*
 * Manages all game audio through one pool of AudioSource components that Init builds on a child
 * object. Index 0 carries background music, and indices 1 onward serve sound effects. Music calls
 * address source 0, while effect calls either pick a free source from the rest or look one up by
 * the clip it holds. Stored volumes and enabled flags are applied when a sound starts, and the
 * volume setters and enable switches also push changes onto sources already in use. Init must run
 * before the playback methods, since they index AudioSources.
 */
using System.Collections;
using UnityEngine;

public class Audios : MonoBehaviour
{
    public AudioClip MapBGM;

    public AudioClip BossBGM;

    public AudioClip LevelBGM;

    public AudioClip Pass;

    public AudioClip Punch;

    public AudioClip Score;

    public AudioClip Shoot;

    public AudioClip Fail;

    public AudioClip TouchFloor;

    public AudioClip Liqueur;

    public AudioClip Ding;

    public AudioClip BubbleBreak;

    public AudioClip Rocket;

    public AudioClip RocketReady;

    public AudioClip Balloon;

    public AudioClip Revive;

    public AudioClip Tick;

    public AudioClip Snap;

    public AudioClip ButtonClick;

    public AudioClip[] Ice;

    public AudioSource[] AudioSources;

    /// <summary>
    /// Pool size: one music source plus fifteen effect sources.
    /// </summary>
    private int m_maxAudioCount = 16;

    private bool m_sfxEnabled = true;

    private bool m_bgmEnabled = true;

    private float m_sfxVolume = 1f;

    private float m_bgmVolume = 0.4f;

    /// <summary>
    /// Adds the sixteen sources to a new child object and stores them in AudioSources. Calling it
    /// again adds another child and replaces the array.
    /// </summary>
    public void Init()
    {
        GameObject gameObject = new GameObject();
        gameObject.name = "Audio Sources";
        gameObject.transform.SetParent(base.transform, worldPositionStays: false);
        for (int i = 0; i < m_maxAudioCount; i++)
        {
            gameObject.AddComponent<AudioSource>();
        }
        AudioSources = gameObject.GetComponents<AudioSource>();
    }

    /// <summary>
    /// The clip is assigned even while music is switched off, so a later EnabledBgm(true) starts
    /// this clip. Loop, pitch and volume are reset on every call.
    /// </summary>
    public void PlayBgm(AudioClip audio, bool isLooping = true)
    {
        AudioSource audioSource = AudioSources[0];
        if (audioSource != null)
        {
            audioSource.clip = audio;
            audioSource.loop = isLooping;
            audioSource.pitch = 1f;
            audioSource.volume = m_bgmVolume;
            if (m_bgmEnabled)
            {
                audioSource.Play();
            }
        }
    }

    public void PauseBgm()
    {
        AudioSource audioSource = AudioSources[0];
        if (audioSource != null)
        {
            audioSource.Pause();
        }
    }

    public void ResumeBgm()
    {
        AudioSource audioSource = AudioSources[0];
        if (audioSource != null)
        {
            audioSource.Play();
        }
    }

    public void StopBgm()
    {
        AudioSource audioSource = AudioSources[0];
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    /// <summary>
    /// Options are key/value pairs read by Hash, e.g. PlaySfx(clip, "pitch", 1.2f, "loop", true).
    /// The recognised keys are pitch, volume, loop and pan. Values are unboxed by direct cast, so
    /// numbers must be passed as float (1.2f, not 1.2 or 1).
    /// </summary>
    public void PlaySfx(AudioClip audio, params object[] options)
    {
        Hashtable hashtable = Hash(options);
        AudioSource availableSource = GetAvailableSource();
        if (availableSource != null)
        {
            // Each setting falls back to a default when its key is absent, because the reused
            // source still holds the previous effect's values.
            availableSource.clip = audio;
            if (hashtable.Contains("pitch"))
            {
                availableSource.pitch = (float)hashtable["pitch"];
            }
            else
            {
                availableSource.pitch = 1f;
            }
            if (hashtable.Contains("volume"))
            {
                availableSource.volume = (float)hashtable["volume"];
            }
            else
            {
                availableSource.volume = m_sfxVolume;
            }
            if (hashtable.Contains("loop"))
            {
                availableSource.loop = (bool)hashtable["loop"];
            }
            else
            {
                availableSource.loop = false;
            }
            if (hashtable.Contains("pan"))
            {
                availableSource.panStereo = (float)hashtable["pan"];
            }
            else
            {
                availableSource.panStereo = 0f;
            }
            // With effects off, the source is configured but stays silent.
            if (m_sfxEnabled)
            {
                availableSource.Play();
            }
        }
    }

    /// <summary>
    /// Does nothing while effects are disabled. The lookup scans from index 0, so passing the music
    /// clip pauses the music source.
    /// </summary>
    public void PauseSfx(AudioClip audio)
    {
        if (!m_sfxEnabled)
        {
            return;
        }
        AudioSource audioSourceForClip = GetAudioSourceForClip(audio);
        if (audioSourceForClip != null)
        {
            audioSourceForClip.Pause();
        }
    }

    public void ResumeSfx(AudioClip audio)
    {
        AudioSource audioSourceForClip = GetAudioSourceForClip(audio);
        if (audioSourceForClip != null)
        {
            audioSourceForClip.Play();
        }
    }

    public void StopSFX(AudioClip audio)
    {
        AudioSource audioSourceForClip = GetAudioSourceForClip(audio);
        if (audioSourceForClip != null)
        {
            audioSourceForClip.Stop();
        }
    }

    public void StopAllSfx()
    {
        // Starts at 1 so the music keeps playing.
        for (int i = 1; i < AudioSources.Length; i++)
        {
            AudioSource audioSource = AudioSources[i];
            audioSource.Stop();
        }
    }

    public void PauseAll()
    {
        for (int i = 0; i < AudioSources.Length; i++)
        {
            AudioSource audioSource = AudioSources[i];
            audioSource.Pause();
        }
    }

    /// <summary>
    /// The clip argument is not used; only the sources that PauseAll paused go on, so finished or
    /// switched-off ones stay silent.
    /// </summary>
    public void ResumeAll(AudioClip audio)
    {
        for (int i = 0; i < AudioSources.Length; i++)
        {
            AudioSource audioSource = AudioSources[i];
            audioSource.UnPause();
        }
    }

    public void StopAll()
    {
        for (int i = 0; i < AudioSources.Length; i++)
        {
            AudioSource audioSource = AudioSources[i];
            audioSource.Stop();
        }
    }

    public void SetBGMVolume(float volume)
    {
        m_bgmVolume = volume;
        AudioSource audioSource = AudioSources[0];
        if (audioSource != null)
        {
            audioSource.volume = m_bgmVolume;
        }
    }

    /// <summary>
    /// Overwrites the volume of every effect source, including ones started with their own "volume"
    /// option.
    /// </summary>
    public void SetSFXVolume(float volume)
    {
        m_sfxVolume = volume;
        for (int i = 1; i < AudioSources.Length; i++)
        {
            AudioSource audioSource = AudioSources[i];
            if (audioSource != null)
            {
                audioSource.volume = m_sfxVolume;
            }
        }
    }

    /// <summary>
    /// Fades from the stored music volume to 0; a zero music volume skips the fade.
    /// </summary>
    public void SoftStopBGM(AudioClip audio)
    {
        // The source is found by clip, so it need not be index 0. The tween runs for one second on
        // this GameObject and stops the source at the end, leaving its volume at 0 until something
        // sets it again.
        AudioSource audioSourceForClip = GetAudioSourceForClip(audio);
        if (audioSourceForClip != null && m_bgmVolume > 0f)
        {
            LeanTween.value(base.gameObject, m_bgmVolume, 0f, 1f).setOnUpdate(delegate(float value)
            {
                audioSourceForClip.volume = value;
            }).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate
            {
                audioSourceForClip.Stop();
            });
        }
    }

    /// <summary>
    /// Enabling calls Play, which starts source 0's clip from the beginning. Disabling stops it
    /// rather than pausing it.
    /// </summary>
    public void EnabledBgm(bool isEnabled)
    {
        if (AudioSources == null || AudioSources.Length <= 0)
        {
            return;
        }
        if (isEnabled)
        {
            m_bgmEnabled = true;
            AudioSources[0].Play();
        }
        else
        {
            m_bgmEnabled = false;
            AudioSources[0].Stop();
        }
    }

    /// <summary>
    /// Enabling only sets the flag and restarts nothing. Disabling also stops every effect source,
    /// so looping effects end.
    /// </summary>
    public void EnabledSfx(bool isEnabled)
    {
        if (isEnabled)
        {
            m_sfxEnabled = true;
            return;
        }
        m_sfxEnabled = false;
        for (int i = 1; i < AudioSources.Length; i++)
        {
            AudioSource audioSource = AudioSources[i];
            audioSource.Stop();
        }
    }

    public void EnabledAll(bool isEnabled)
    {
        EnabledSfx(isEnabled);
        EnabledBgm(isEnabled);
    }

    /// <summary>
    /// Pairs arguments as key then value: ("pitch", 0.9f) gives {pitch: 0.9}. An odd count returns
    /// null. Keys are converted with as string, and Hashtable.Add throws on a repeated key.
    /// </summary>
    private Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 == 1)
        {
            return null;
        }
        Hashtable hashtable = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hashtable.Add(args[i] as string, args[i + 1]);
        }
        return hashtable;
    }

    public bool isBgmEnabled()
    {
        return m_bgmEnabled;
    }

    public bool isSfxEnabled()
    {
        return m_sfxEnabled;
    }

    /// <summary>
    /// Returns the first idle effect source from index 1. When all fifteen are busy, it falls back
    /// to source 1, whose sound is replaced.
    /// </summary>
    private AudioSource GetAvailableSource()
    {
        for (int i = 1; i < AudioSources.Length; i++)
        {
            AudioSource audioSource = AudioSources[i];
            if (!audioSource.isPlaying)
            {
                return audioSource;
            }
        }
        return AudioSources[1];
    }

    /// <summary>
    /// Returns the first source whose current clip is this one, checking the music source first, or
    /// null when none holds it.
    /// </summary>
    private AudioSource GetAudioSourceForClip(AudioClip audio)
    {
        for (int i = 0; i < AudioSources.Length; i++)
        {
            AudioSource audioSource = AudioSources[i];
            if (audioSource.clip == audio)
            {
                return audioSource;
            }
        }
        return null;
    }
}
