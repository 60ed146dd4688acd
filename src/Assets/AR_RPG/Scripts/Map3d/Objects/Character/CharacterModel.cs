/*
 * Wraps one character's visual model. Init builds a single animator instance from
 * normalModelPrefab under this object, and the Set*Model methods switch its materials between the
 * normal, dead and invisible sets. Those methods call Init first, so they work before any explicit
 * setup. SetModel then activates the instance, reapplies the stored weapon mode and resets its
 * rotation. The class also forwards the radius attack, creation and tutorial marker effects, plays
 * a timed level-up particle, and builds its pool name from fraction and sex.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Sfx;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Character
{
    public class CharacterModel : MonoBehaviour, IPoolNameType
    {
        public GameEnums.Fraction fraction;
        public GameEnums.Sex sex;

        public Markers.InfoStatusCharacter infoStatusCharacter;
        public Markers.OtherPlayerMarker marker;
        public SoundCharacter soundCharacter;
        public ArrowToDirectionObject arrowToDirectionObject;
        public CharacterEffect characterEffect;
        public Color colorRadiusAttackEffect;
        [SerializeField] private RadiusAttackEffect radiusAttackEffect;

        public CharacterAnimator characterAnimator;

        [SerializeField] private ParticleSystem levelUpParticle;

        [Header("Models")] public CharacterAnimator normalModelPrefab;

        private CharacterAnimator normalModel;

        private bool isInit;

        private bool isTwoWiapon;

        /// <summary>
        /// Shows the level-up particle and starts a coroutine that hides it again after five
        /// seconds.
        /// </summary>
        public void PlayLevelUp()
        {
            levelUpParticle.gameObject.SetActive(true);
            levelUpParticle.Play(true);
            StartCoroutine(DisableParticles());
        }

        private IEnumerator DisableParticles()
        {
            yield return new WaitForSeconds(5f);
            levelUpParticle.gameObject.SetActive(false);
        }

        public void EnableRadiusAttackEffect()
        {
            radiusAttackEffect.Enable();
        }

        public void DisableRadiusAttackEffect()
        {
            radiusAttackEffect.Disable();
        }

        /// <summary>
        /// Runs only once; later calls return immediately, so each Set*Model method can call it
        /// freely.
        /// </summary>
        public void Init()
        {
            if (isInit)
            {
                return;
            }

            levelUpParticle.gameObject.SetActive(false);

            isInit = true;

            radiusAttackEffect.SetColor(colorRadiusAttackEffect);

            infoStatusCharacter.Hide();

            // Creates the model instance from the prefab, passing this transform; the instance
            // stays hidden until SetModel activates it.
            normalModel = Assets.AR_RPG.Scripts.Utils.Extensions.Extensions.CreateGameobject<CharacterAnimator>(normalModelPrefab, normalModelPrefab.transform, transform);
            normalModel.gameObject.SetActive(false);

            normalModel.SetNormalMaterials();

            SetModel(normalModel);
        }

        public void SetNormalModel()
        {
            Init();
            normalModel.SetNormalMaterials();
        }

        public void SetDeadModel()
        {
            Init();
            normalModel.SetDeathMaterials();
        }

        public void SetInvisibleModel()
        {
            Init();
            normalModel.SetInvisibleMaterials();
        }

        /// <summary>
        /// Unlike the Set*Model methods, this does not call Init, so normalModel must already
        /// exist.
        /// </summary>
        public void SetHat(bool isSet)
        {
            if (isSet)
            {
                normalModel.SetHat();
            }
            else
            {
                normalModel.RemoveHat();
            }
        }

        /// <summary>
        /// The flag is stored even when no animator exists yet, so SetModel can apply it once a
        /// model is chosen.
        /// </summary>
        public void SwitchWeaponsOneOrTwo(bool isTwo)
        {
            isTwoWiapon = isTwo;
            
            if (characterAnimator != null)
            {
                characterAnimator.SwitchWeaponsOneOrTwo(isTwoWiapon);
            }
        }
        
        
        
        public void SetArenaMode(bool mode)
        {
            if (characterAnimator != null)
            {
                characterAnimator.SetArenaMode(mode);
            }
        }

        /// <summary>
        /// Switches only when the given animator differs from the current one. The weapon mode is
        /// reapplied because the stored flag may have been set before this animator became current.
        /// </summary>
        private void SetModel(CharacterAnimator modelSet)
        {
            if (characterAnimator == null || characterAnimator != modelSet)
            {
                HideAllModels();
                characterAnimator = modelSet;
                characterAnimator.gameObject.SetActive(true);
                characterAnimator.InitModel();
                SwitchWeaponsOneOrTwo(isTwoWiapon);
                characterAnimator.transform.localRotation = Quaternion.identity;
            }
        }

        public void PlayCreateEffect()
        {
            characterEffect.PlayEffectCreate();
        }

        public void PlayMarkerTutorialEffect(float delay)
        {
            characterEffect.PlayMarkerTutorialEffect(delay);
        }

        public void StopMarkerEffects()
        {
            characterEffect.StopEffectCreate();
            characterEffect.StopEffectTutorMarker();
        }


        private void HideAllModels()
        {
            normalModel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Joins the two enum names with an underscore, so each fraction and sex pair gets a
        /// distinct name.
        /// </summary>
        public string GetName()
        {
            return fraction + "_" + sex;
        }
        
        
    }
}
