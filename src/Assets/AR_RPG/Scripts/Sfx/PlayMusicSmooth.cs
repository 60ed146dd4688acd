/*
 * Requests its clip from the music singleton when enabled (if awake is set) or when Play is
 * called. An identical clip that is already playing is left running.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Sfx
{
  public class PlayMusicSmooth : MonoBehaviour
  {
    #region Editor fields

    public AudioClip clip;
    public bool awake;

    #endregion

    #region Unity methods

    void OnEnable()
    {
      if (awake)
        Play();
    }

    #endregion

    #region Public methods

    public void Play ()
    {
      Sfx.GameSoundMusic.instance.PlayMusic(clip);
    }

    #endregion
  }
}
