using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Sfx
{
    public class ArenaSound : MonoBehaviour
    {
        public SoundCharacter PlayerSounds { get; set; }
        public SoundCharacter EnemySounds { get; set; }

        //User effect and important all player
        public AudioSource playerSource;

        //User effect and important all enemy
        public AudioSource enemySource;


        //Sound uses player and enemy
        public SoundCharacter ShareSounds;

        /// <summary>
        /// Играем звук со смещением
        /// </summary>
        public void PlayPlayerSound(AudioClip clip, float delay)
        {
            StartCoroutine(EPlaySound(playerSource, clip, delay));
        }

        /// <summary>
        /// Играем звук со смещением
        /// </summary>
        public void PlayEnemySound(AudioClip clip, float delay)
        {
            StartCoroutine(EPlaySound(enemySource, clip, delay));
        }
        
        /// <summary>
        /// Играем звук со смещением
        /// </summary>
        public IEnumerator EPlaySound(AudioSource source, AudioClip clip, float delay)
        {
            if (GameSoundMusic.instance.isEnableSound)
            {
                yield return new WaitForSeconds(delay);
                source.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Запустить звук по типу
        /// Используеться для захвата звука по наименованию в аниматоре
        /// </summary>
        public bool PlaySoundByEnum(SoundCharacterType soundType, bool isPlayer)
        {

            // Throws if the chosen side's SoundCharacter has not been assigned.
            var soundCharacter = isPlayer ? PlayerSounds : EnemySounds;

            var soundClip = soundCharacter.GetSoundClip(soundType);
            if (soundClip == null)
                soundClip = ShareSounds.GetSoundClip(soundType);

            if (soundClip == null)
            {
                Debug.Log("<color=red>Dont find sound to - " + soundType + "</color>");
                return false;
            }
            
            if (isPlayer)
                PlayPlayerSound(soundClip.clip, soundClip.delayPlay);
            else
                PlayEnemySound(soundClip.clip, soundClip.delayPlay);

            return true;
        }
   
    }
}
