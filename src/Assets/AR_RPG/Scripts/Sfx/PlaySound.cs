/*
 * Plays its clip once through the shared effects source when OnPlay is invoked, unless sound is
 * disabled.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Sfx
{
  public class PlaySound : MonoBehaviour
  {
    public AudioClip audioClip;
    public float volume = 1f;

    public void OnPlay()
    {
      if (audioClip)
        Sfx.GameSoundMusic.PlaySoundShot(audioClip, volume);
    }
  }
}
