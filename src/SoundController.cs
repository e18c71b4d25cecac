/*
 * Persistent audio hub that plays UI clicks, tool effects, result jingles and background music
 * through a few AudioSources. The first instance survives scene loads and later copies destroy
 * themselves, so callers reach it through the static instance. All tool effects share one source:
 * looping tools start only when that source is idle and stop when passed false. Win, lose and coin
 * sounds borrow the music source and replace its current track until BackgroundMusicPlay runs
 * again. The sound and music toggles mute their sources and store the new state in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundController : MonoBehaviour
{
    public static SoundController instance;

    [Header("AudioSourceForSound")]
    public AudioSource audioSourceForSounds;

    [Header("backGround sound")]
    public AudioSource backgroundaudio;
    public List<AudioClip> backgroundAudioClip;

    public AudioClip winAudioClip;
    public AudioClip LooseAudioClip;

    /// <summary>
    /// Indexed by position: the tool methods read fixed slots 1 to 8, so the list needs at least
    /// nine entries, and slot 0 is not read by this class.
    /// </summary>
    public List<AudioClip> SoundClip;

    public AudioSource buttonClick;

    public AudioSource timerSound;

    public AudioClip coinAddClip;
    public AudioClip coinRemoveClp;

    public bool isSoundOn = true;
    public bool isMusicOn = true;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
    }

    void Update()
    {

    }

    public void ButtonClickAudio()
    {
        buttonClick.Play();
    }

    // play timer  sound

    public void TimerSound(bool value)
    {
        // The else branch catches both a false value and a true value while the timer is already
        // playing, so a true call during playback stops it.
        if (value && !timerSound.isPlaying)
        {
            timerSound.Play();
        }
        else
        {
            timerSound.Stop();
        }
    }

    public void StopAudioSourceForSound(bool value)
    {
        // Only a false value stops the shared effect source; a true value leaves it as it is.
        if (value == false)
        {
            audioSourceForSounds.Stop();
        }
    }

    /// <summary>
    /// One-shot tools swap the clip and restart at once, cutting off whatever loop or one-shot was
    /// playing on the shared source.
    /// </summary>
    public void RazorSound()
    {
        audioSourceForSounds.loop = false;
        audioSourceForSounds.clip = SoundClip[1];
        audioSourceForSounds.Play();
    }

    public void TrimmerSound(bool value)
    {
        // A true call while any clip is playing on the shared source does nothing, so a razor,
        // towel or comb one-shot must finish before this loop can start.
        if (value && !audioSourceForSounds.isPlaying)
        {
            audioSourceForSounds.loop = true;
            audioSourceForSounds.clip = SoundClip[2];
            audioSourceForSounds.Play();
        }
        else if (value == false)
        {
            audioSourceForSounds.Stop();
        }
    }

    public void ScissorSound(bool value)
    {
        if (value && !audioSourceForSounds.isPlaying)
        {
            audioSourceForSounds.loop = true;
            audioSourceForSounds.clip = SoundClip[3];
            audioSourceForSounds.Play();
        }
        else if (value == false)
        {
            audioSourceForSounds.Stop();
        }
    }

    public void TowelSound()
    {
        audioSourceForSounds.loop = false;
        audioSourceForSounds.clip = SoundClip[4];
        audioSourceForSounds.Play();
    }

    public void PerfumeSound(bool value)
    {
        if (value && !audioSourceForSounds.isPlaying)
        {
            audioSourceForSounds.loop = true;
            audioSourceForSounds.clip = SoundClip[5];
            audioSourceForSounds.Play();
        }
        else if (value == false)
        {
            audioSourceForSounds.Stop();
        }
    }

    public void CombSound()
    {
        audioSourceForSounds.loop = false;
        audioSourceForSounds.clip = SoundClip[6];
        audioSourceForSounds.Play();
    }

    public void AfterShavingSound(bool value)
    {
        if (value && !audioSourceForSounds.isPlaying)
        {
            audioSourceForSounds.loop = true;
            audioSourceForSounds.clip = SoundClip[7];
            audioSourceForSounds.Play();
        }
        else if (value == false)
        {
            audioSourceForSounds.Stop();
        }
    }

    public void ShowerSound(bool value)
    {
        if (value && !audioSourceForSounds.isPlaying)
        {
            audioSourceForSounds.loop = true;
            audioSourceForSounds.clip = SoundClip[8];
            audioSourceForSounds.Play();
        }
        else if (value == false)
        {
            audioSourceForSounds.Stop();
        }
    }

    public void WinPlaySoud()
    {
        backgroundaudio.clip = winAudioClip;
        backgroundaudio.loop = false;
        backgroundaudio.Play();
    }

    public void looseplaysound()
    {
        backgroundaudio.clip = LooseAudioClip;
        backgroundaudio.loop = false;
        backgroundaudio.Play();
    }
    public void CoinAddSound()
   {
        backgroundaudio.clip = coinAddClip;
        backgroundaudio.loop = false;
        backgroundaudio.Play();
    }


    public void CoinRemoveSound()
    {
        backgroundaudio.clip = coinRemoveClp;
        backgroundaudio.loop = false;
        backgroundaudio.Play();
    }

    public void BackgroundMusicPlay()
    {
        // Random.Range with int arguments excludes the upper bound, so three clips give an index
        // of 0, 1 or 2; an empty list makes the lookup throw.
        var random = UnityEngine.Random.Range(0 , backgroundAudioClip.Count);
        backgroundaudio.clip = backgroundAudioClip[random];
        backgroundaudio.Play();
        backgroundaudio.loop = true;
    }

    public void SoundButtonClicked()
    {
        // Only the effect, click and timer sources follow this flag; the music source is handled
        // by MusicButtonClicked. Convert.ToInt32 stores true as 1 and false as 0.
        isSoundOn = !isSoundOn;
        audioSourceForSounds.mute = !isSoundOn;
        buttonClick.mute = !isSoundOn;
        timerSound.mute = !isSoundOn;
        PlayerPrefs.SetInt(Utility.Sound, Convert.ToInt32(isSoundOn));
    }

    public void MusicButtonClicked()
    {
        isMusicOn = !isMusicOn;
        backgroundaudio.mute = !isMusicOn;
        PlayerPrefs.SetInt(Utility.Music, Convert.ToInt32(isMusicOn));

        // Restarts the music source from the beginning with whatever clip it holds and sets it
        // looping, even when the toggle has just muted it.
        backgroundaudio.Play();
        backgroundaudio.loop = true;
    }

}
