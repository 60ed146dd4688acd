/*
 * Plays one-shot sound effects for UI and game events through static helpers. Each helper takes
 * one Inspector-assigned clip from the Sound component that GameSoundMusic.instance.sound refers
 * to, and passes it to GameSoundMusic.PlaySoundShot. Because of that lookup, GameSoundMusic must
 * exist before any Play method is called.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Sfx
{
    public class Sound : MonoBehaviour
    {
        [Header("Sounds")]
        public AudioClip buttonClickSound;
        public AudioClip successfulActionSound;
        public AudioClip ussuccessfulActionSound;
        public AudioClip pointIsCaptured;
        public AudioClip thingCreateSound;
        public AudioClip transactionCompletedSound; 
        public AudioClip messageInChatSend; 
        public AudioClip lelelUp;

        /// <summary>
        /// Reads GameSoundMusic.instance.sound on every access rather than caching it, so this is
        /// not necessarily the component the property is called on.
        /// </summary>
        public static Sound instance
        {
            get { return GameSoundMusic.instance.sound; }
        }


        /// <summary>
        /// The only helper that forwards a volume; it defaults to 1.0 and the other helpers pass no
        /// volume.
        /// </summary>
        public static void PlayLevelUp(float volume = 1.0f)
        {
            GameSoundMusic.PlaySoundShot(instance.lelelUp, volume);
        }

        public static void PlayButtonClick()
        {
            GameSoundMusic.PlaySoundShot(instance.buttonClickSound);
        }

        public static void PlayPointIsCapturedSound()
        {
            GameSoundMusic.PlaySoundShot(instance.pointIsCaptured);
        }

        public static void PlaySuccessfulActionSound()
        {
            GameSoundMusic.PlaySoundShot(instance.successfulActionSound); 
        }

        public static void PlayUssuccessfulActionSound()
        {
            GameSoundMusic.PlaySoundShot(instance.ussuccessfulActionSound);
           
        }

        public static void PlayThingCreateSound()
        {
            GameSoundMusic.PlaySoundShot(instance.thingCreateSound);
        }

        public static void PlayTransactionCompletedSound()
        {
            GameSoundMusic.PlaySoundShot(instance.transactionCompletedSound);
        }

        

        public static void PlayMessageInChatSend()
        {
            GameSoundMusic.PlaySoundShot(instance.messageInChatSend);
        }
    }
}
