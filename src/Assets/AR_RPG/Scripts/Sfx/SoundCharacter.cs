/*
 * Maps character sound types to configured clip entries. Awake copies the serialized soundClips
 * array into a dictionary keyed by type. GetSoundClip then looks entries up there, so lookups see
 * nothing until Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Sfx
{
    public class SoundCharacter : MonoBehaviour
    {
        /// <summary>
        /// Hidden from the default Inspector but still serialized as a public field.
        /// </summary>
        [HideInInspector]
        public SoundClip[] soundClips;

        Dictionary<SoundCharacterType, SoundClip> dictSounds = new Dictionary<SoundCharacterType, SoundClip>();

        void Awake()
        {
            if (soundClips != null)
            {
                foreach (SoundClip snd in soundClips)
                {
                    // For a duplicate type the first entry is kept and later ones are only logged,
                    // because Dictionary.Add would throw on a repeated key.
                    if (dictSounds.ContainsKey(snd.type))
                    {
                        Debug.LogError("Key is content in sound dictonary - " + snd.type);
                    }
                    else
                    {
                        dictSounds.Add(snd.type, snd);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the type has no entry, including when soundClips was null during
        /// Awake.
        /// </summary>
        public SoundClip GetSoundClip(SoundCharacterType type)
        {
            SoundClip outSoundClip = null;
            dictSounds.TryGetValue(type, out outSoundClip);
            return outSoundClip;
        }

        [System.Serializable]
        public class SoundClip
        {
            public SoundCharacterType type;
            public float delayPlay;
            public AudioClip clip;
        }
    }
}
