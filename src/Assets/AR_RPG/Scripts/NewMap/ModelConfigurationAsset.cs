/*
 * Asset holding one character variant's settings: fraction, sex, attack radius effect colour, the
 * model prefab, and sound clips kept out of the inspector.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using static Assets.AR_RPG.Scripts.Sfx.SoundCharacter;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.NewMap
{
    public class ModelConfigurationAsset : ScriptableObject
    {

        [SerializeField]
        public Color colorRadiusAttackEffect;
        public GameEnums.Fraction fraction;
        public GameEnums.Sex sex;
        [Header("Models")]
        public CharacterAnimator normalModelPrefab;
        [HideInInspector]
        public SoundClip[] soundClips;
    }
}
