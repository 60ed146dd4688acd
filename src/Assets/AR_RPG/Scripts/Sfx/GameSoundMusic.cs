/*
 * Persistent audio singleton that keeps one music source and one effects source on its own object,
 * with on/off flags read from and written to saved settings. Music changes fade out the current
 * track, swap the clip and fade back in through coroutines. Every new fade or toggle change first
 * stops running coroutines, so fades never overlap. While music is off, requested clips are only
 * stored on the source, so turning music on later resumes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Sfx
{
  public class GameSoundMusic : MonoBehaviour
  {
    #region Editor fields

    public Sound sound;
    public float maxVolume = 1f;
    public float durationVolumeChange = 1f;

    #endregion

    #region Other fields

    AudioListener audioListener;
    AudioSource audioSourceMusic;
    AudioSource audioSourceSound;

    #endregion


    #region Sound settings

    /// <summary>
    /// The getter always reads the saved setting. The setter saves only when the value changes and,
    /// for music, also starts or stops playback.
    /// </summary>
    public bool isEnableMusic {
      get {
        return SavePrefs.SavedSettings.isMusicOn;
      }
      set {
        SwitchEnableMusic(value);
      }
    }

    public bool isEnableSound {
      get {
        return SavePrefs.SavedSettings.isSoundOn;
      }
      set {
        SwitchEnableSound(value);
      }
    }

    void SwitchEnableSound (bool value)
    {
      if (value != SavePrefs.SavedSettings.isSoundOn)
      {
        SavePrefs.SavedSettings.isSoundOn = value;
        SavePrefs.SavedSettings.Save();
      }
    }

    /// <summary>
    /// Static, so callers need no reference; going through instance creates the singleton on first
    /// use.
    /// </summary>
    public static void PlaySoundShot (AudioClip clip, float volume = 1f)
    {
      if (clip != null && instance.isEnableSound)
        instance.audioSourceSound.PlayOneShot(clip, volume);
    }

    void SwitchEnableMusic (bool isEnable)
    {
      if (isEnable != SavePrefs.SavedSettings.isMusicOn)
      {
        SavePrefs.SavedSettings.isMusicOn = isEnable;
        SavePrefs.SavedSettings.Save();
        // Cancels any fade in progress, whose end callback could otherwise start playback after
        // music was turned off.
        StopAllCoroutines();
        if (isEnable)
        {
          if (audioSourceMusic.clip)
            PlayMusicSmooth(audioSourceMusic.clip);
        }
        else
        {
          StopMusicNow();
        }
      }
    }

    #endregion

    #region Music Play Stop

    public void PlayMusic(AudioClip clip)
    {
      // Requesting the clip that is already playing does nothing, so scenes can ask for their
      // music on every enable without restarting it.
      if (audioSourceMusic.clip != clip || !audioSourceMusic.isPlaying)
      {
        PlayMusicSmooth(clip);
      }
    }

    void PlayMusicSmooth(AudioClip music)
    {
      StopAllCoroutines();

      if (isEnableMusic)
      {
        if (audioSourceMusic.isPlaying)
        {
          StartCoroutine(
            VolumeTo(0, durationVolumeChange, () =>
            {
              PlayMusicNow(music);
              StartCoroutine(VolumeTo(maxVolume, durationVolumeChange));
            })
          );
        }
        else
        {
          audioSourceMusic.volume = 0f;
          PlayMusicNow(music);
          StartCoroutine(VolumeTo(maxVolume, durationVolumeChange));
        }
      }
      else
      {
        // The clip is only stored here; SwitchEnableMusic plays it with a fade-in once music is
        // enabled.
        audioSourceMusic.clip = music;
      }
    }

    IEnumerator VolumeTo(float volumeTo, float time, System.Action OnEndAction = null)
    {
      var startVolume = audioSourceMusic.volume;
      // Volume changes linearly. From 1 to 0 over 1 second the step is 1 per second, so after 0.25
      // s the volume is 0.75. Unscaled time keeps fades running when the time scale is zero.
      var speedStep = (startVolume - volumeTo) / time;
      var timeNow = 0f;

      while (timeNow <= time)
      {
        timeNow += Time.unscaledDeltaTime;
        audioSourceMusic.volume = startVolume - speedStep * timeNow;
        yield return null;
      }

      // The last frame can pass the end time, so the volume is set to the exact target before the
      // optional callback runs.
      audioSourceMusic.volume = volumeTo;
      if (OnEndAction != null)
        OnEndAction();
    }

    public void PlayMusicNow(AudioClip music)
    {
      if (isEnableMusic)
      {
        audioSourceMusic.clip = music;
        audioSourceMusic.Play();
      }
    }

    public void StopMusicNow()
    {
      audioSourceMusic.Stop();
    }

    #endregion


    #region Initialization

    void Init ()
    {
      audioListener = GetComponent<AudioListener>();
      if (audioListener == null)
        audioListener = gameObject.AddComponent<AudioListener>();

      audioSourceMusic = CreateAudioSourceIfNeed();
      audioSourceSound = CreateAudioSourceIfNeed();
    }

    public AudioSource CreateAudioSourceIfNeed ()
    {
      var source = gameObject.AddComponent<AudioSource>();
      source.loop = true;
      source.playOnAwake = false;
      return source;
    }

    #endregion
    
    #region Singleton

    static GameSoundMusic _instance;
    public static GameSoundMusic instance
    {
      get
      {
        if (_instance == null)
          _instance = InitController();

        return _instance;
      }
    }

    public static GameSoundMusic InitController ()
    {
      if (_instance == null)
      {
        var prefab = Resources.Load<Transform>("Objects/GameSoundMusic");
        if (prefab == null)
          Debug.LogError("Dont load GameSoundMusic");

        // Instantiate runs the new object's Awake immediately, which assigns _instance, so the
        // return below sees it.
        MonoBehaviour.Instantiate(prefab);
      }

      return _instance;
    }

    void Awake()
    {
      if (_instance != null)
      {
        DestroyImmediate(gameObject);
        return;
      }

      _instance = this;
      DontDestroyOnLoad(gameObject);
      Init();
    }

    #endregion
  }
}
