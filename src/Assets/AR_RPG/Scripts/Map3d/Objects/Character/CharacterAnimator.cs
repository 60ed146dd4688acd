/*
 * Drives a character's Animator and the scene objects around it: walk, attack, art, dodge, damage,
 * fail and death animations, weapon sets, material sets, poison particles and a hat. Awake caches
 * the AnimationWaitEnd behaviours, and PlayAnimation later hooks callbacks onto the ones in Idle
 * so that a caller learns when an animation ends. The coroutine wrappers poll a flag set by that
 * callback and give up after a time limit. Attack wrappers also route ShootPS shot events to
 * caller callbacks, and walking stays on only while UpdateMove keeps being called.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.AR_RPG.Scripts.Map3d.SwitchMaterials;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Character
{
    public class CharacterAnimator : MonoBehaviour
    {
        [Serializable]
        public class Weapons
        {
            public Transform[] enableObjects;
            public Transform[] disableObjects;
        }

        public Animator m_Animator;
        public ShootPS shootPs;

        public Weapons oneWeapon;
        public Weapons twoWeapon;

        public SwitchMaterialsToModel normalMaterials;
        public SwitchMaterialsToModel invisibleMaterials;
        public SwitchMaterialsToModel deadMaterials;

        public Transform particlePoisenOne;
        public Transform particlePoisenLoop;
        public ChristmasHat christmasHat;

        private const string Walk = "walk";

        private const string Attack = "attack";
        private const string Dodge = "dodge";
        private const string Dodge2 = "dodge2";
        private const string Death = "death";
        private const string Attack2 = "attack2";
        private const string Art = "art";
        private const string Damage = "damage";
        private const string IsArena = "isArena";
        private const string Fail = "fail";

        /// <summary>
        /// AnimationWaitEnd behaviours found on the Animator; null until InitModel runs, which
        /// PlayAnimation checks.
        /// </summary>
        AnimationWaitEnd[] state;
        private int heshAnimationWalk;

        /// <summary>
        /// Seconds walking continues after the last UpdateMove call.
        /// </summary>
        public float animationTimeMove = 1;
        private float currentSpeedMove;
        private float speedUpMove;

        private float timeMove;

        private bool isTwoWeapons = false;

        public void ShowPoisenPaticleOne(bool isEnable)
        {
            if (particlePoisenOne != null)
            {
                particlePoisenOne.gameObject.SetActive(isEnable);
            }
        }

        public void ShowPoisenPaticleLoop(bool isEnable)
        {
            if (particlePoisenLoop != null)
            {
                particlePoisenLoop.gameObject.SetActive(isEnable);
            }
        }

        public void SetHat()
        {
            if (christmasHat)
            {
                christmasHat.SetHat();
            }
        }

        public void RemoveHat()
        {
            if (christmasHat)
            {
                christmasHat.RemoveHat();
            }
        }

        public void SetNormalMaterials()
        {
            normalMaterials.OnSetMaterials();
        }

        public void SetInvisibleMaterials()
        {
            invisibleMaterials.OnSetMaterials();
        }

        public void SetDeathMaterials()
        {
            deadMaterials.OnSetMaterials();
        }

        /// <summary>
        /// Starts with the hat removed, poison particles hidden and one weapon; the walk hash is
        /// cached here because StartMove and StopMove use it.
        /// </summary>
        private void Awake()
        {
            RemoveHat();
            ShowPoisenPaticleOne(false);
            ShowPoisenPaticleLoop(false);

            isTwoWeapons = false;
            heshAnimationWalk = Animator.StringToHash(Walk);         

            InitModel();
        }

        /// <summary>
        /// Public so the behaviour list can be read again; an empty result leaves PlayAnimation
        /// with no handler to register, so the end callback never fires.
        /// </summary>
        public void InitModel()
        {
            state = m_Animator.GetBehaviours<AnimationWaitEnd>();
        }

        void SwitchObjects(Transform[] objects, bool isEnable)
        {
            if (objects != null)
            {
                foreach (Transform t in objects)
                {
                    t.gameObject.SetActive(isEnable);
                }
            }
        }

        /// <summary>
        /// Awake runs before the first OnEnable, so the first activation applies the one-weapon
        /// set; later activations reapply whichever set was last chosen.
        /// </summary>
        void OnEnable()
        {
            SwitchWeaponsOneOrTwo(isTwoWeapons);
        }

        void EnableTwoWeapon()
        {
            SwitchObjects(twoWeapon.enableObjects, true);
            SwitchObjects(twoWeapon.disableObjects, false);

            isTwoWeapons = true;
        }

        void EnableOneWeapon()
        {
            SwitchObjects(oneWeapon.enableObjects, true);
            SwitchObjects(oneWeapon.disableObjects, false);

            isTwoWeapons = false;
        }

        /// <summary>
        /// Ends early without invoking OnEnd if the fail animation has not signalled its end within
        /// 10 seconds of frame time.
        /// </summary>
        public IEnumerator PlayFail(Action OnEnd = null)
        {
            var isAnimationComplited = false;

            Action OnEndAnimation = () =>
            {
                Debug.Log($"End fail");
                isAnimationComplited = true;
            };

            PlayAnimation(Fail, AnimationWaitEnd.ActionAnimator.Fail, OnEndAnimation);

            var maxTimeAnimation = 10f;

            while (!isAnimationComplited && maxTimeAnimation > 0)
            {
                maxTimeAnimation -= Time.deltaTime;
                if (maxTimeAnimation < 0)
                {
                    yield break;
                }
                yield return null;
            }

            OnEnd?.Invoke();
        }

        /// <summary>
        /// Same polling as PlayFail, but the caller sets the time limit; OnShotMoment runs only if
        /// the death animation ends before it runs out.
        /// </summary>
        public IEnumerator PlayDead(float maxTimeAnimation, Action OnShotMoment = null)
        {
            var isAnimationComplited = false;

            Action OnEndAnimation = () => { isAnimationComplited = true; };

            PlayAnimation(Death, AnimationWaitEnd.ActionAnimator.Dead, OnEndAnimation);

            while (!isAnimationComplited && maxTimeAnimation > 0)
            {
                maxTimeAnimation -= Time.deltaTime;
                if (maxTimeAnimation < 0)
                {
                    yield break;
                }
                yield return null;
            }

            OnShotMoment?.Invoke();
        } 
        /// <summary>
        /// The parameter shadows the field; EnableOneWeapon or EnableTwoWeapon stores the choice
        /// for OnEnable. Enabling runs before disabling, so an object listed in both arrays ends up
        /// inactive.
        /// </summary>
        public void SwitchWeaponsOneOrTwo(bool isTwoWeapons)
        {
            if (isTwoWeapons)
            {
                m_Animator.SetBool(Animator.StringToHash(Attack2), true);
                EnableTwoWeapon();
            }
            else
            {
                m_Animator.SetBool(Animator.StringToHash(Attack2), false);
                EnableOneWeapon();
            }
        }

        public void SetArenaMode(bool mode)
        {
            m_Animator.SetBool(IsArena, mode);
        }
        public IEnumerator PlayAttack1(Action OnShotMoment =null, Action OnBeforeShotMoment=null)
        {
            yield return PlayAnimationIEnumerator(Attack, AnimationWaitEnd.ActionAnimator.Attack, OnShotMoment, null, OnBeforeShotMoment);
        }

        public IEnumerator PlayArt1(Action OnShotMoment = null, Action OnBeforeShotMoment = null)
        {
            yield return PlayAnimationIEnumerator(Art, AnimationWaitEnd.ActionAnimator.Art, OnShotMoment, null, OnBeforeShotMoment);
        }

        /// <summary>
        /// Plays the same Attack flag as PlayAttack1 but listens for both shot events, so a
        /// two-shot clip can report each shot.
        /// </summary>
        public IEnumerator PlayAttack2(Action OnShotMoment1 = null, Action OnShotMoment2 = null, Action OnBeforeShot1Action = null, Action OnBeforeShot2Action = null)
        {           
            yield return PlayAnimationIEnumerator(Attack, AnimationWaitEnd.ActionAnimator.Attack, OnShotMoment1, OnShotMoment2, OnBeforeShot1Action, OnBeforeShot2Action);
        }

        private void PlayOneShotAnimation(string nameFlag)
        {
            m_Animator.SetBool(Animator.StringToHash(nameFlag), true);
        }

        /// <summary>
        /// Only sets the Animator flag; OnEndAction is not used.
        /// </summary>
        public void PlayDodge(Action OnEndAction = null, bool isSecond = false)
        {
            if (isSecond == false)
            {
                PlayOneShotAnimation(Dodge);
            }
            else
            {
                PlayOneShotAnimation(Dodge2);
            }
        }

        public void PlayDamege(Action OnEndAction =null)
        {
            PlayOneShotAnimation(Damage);
        }

        /// <summary>
        /// Replaces every ShootPS callback, so a later call takes over the shot events from an
        /// earlier one. The coroutine ends when the end callback clears isWait or after 10 seconds,
        /// whichever comes first, with no signal of which happened.
        /// </summary>
        public IEnumerator PlayAnimationIEnumerator(string nameFlag, AnimationWaitEnd.ActionAnimator actionWait, Action OnShootAction1 = null, Action OnShootAction2 = null, Action OnBeforeShot1Action = null, Action OnBeforeShot2Action = null)
        {
            bool isWait = true;
            shootPs.OnShootAction1 = (ps) => { OnShootAction1?.Invoke(); };
            shootPs.OnShootAction2 = (ps) => { OnShootAction2?.Invoke(); };

            shootPs.OnBeforeShot1Action = (ps) => { OnBeforeShot1Action?.Invoke(); };
            shootPs.OnBeforeShot2Action = (ps) => { OnBeforeShot2Action?.Invoke(); };

            PlayAnimation(nameFlag, actionWait, () => { isWait = false; });
            var maxTime = 10f;

            while (isWait && maxTime>0)
            {
                maxTime -= Time.deltaTime;
                yield return null;
            }           
        }

        /// <summary>
        /// Registers OnEndAction like PlayAnimation does, without setting any Animator flag.
        /// </summary>
        public void WaitEndPlay(Action OnEndAction)
        {
            // Materialised into an array so that the handlers clear exactly the behaviours
            // filtered here, even after their currentAction changes.
            var states = state.Where(x => x.currentAction == AnimationWaitEnd.ActionAnimator.Idle);
            var waitEndStates = states as AnimationWaitEnd[] ?? states.ToArray();
            foreach (var st in waitEndStates)
            {
                // Whichever Idle behaviour reports state entry first runs the callback; it then
                // clears every handler and nulls the captured action, so OnEndAction runs at most
                // once.
                st.OnStateEnterAction = end =>
                {
                    OnEndAction?.Invoke();

                    foreach (var ss in waitEndStates)
                    {
                        ss.OnStateEnterAction = null;
                    }
                    OnEndAction = null;
                };
            }
        }

        /// <summary>
        /// Hooks OnEndAction to the Idle behaviours first and only then raises the flag, so the
        /// transition cannot occur before the handler is in place.
        /// </summary>
        public void PlayAnimation(string nameFlag, AnimationWaitEnd.ActionAnimator actionWait, Action OnEndAction)
        {
            if (state == null)
            {
                Debug.LogError("AnimationWaitEnd array is empty");
                return;
            }

            var states = state.Where(x => x.currentAction == AnimationWaitEnd.ActionAnimator.Idle);
            var waitEndStates = states as AnimationWaitEnd[] ?? states.ToArray();

            foreach (var st in waitEndStates)
            {
                st.OnStateEnterAction = end =>
                {
                    OnEndAction?.Invoke();

                    foreach (var ss in waitEndStates)
                    {
                        ss.OnStateEnterAction = null;
                    }
                    OnEndAction = null;
                };
            }
            m_Animator.SetBool(Animator.StringToHash(nameFlag), true);
        }

        /// <summary>
        /// With the default animationTimeMove of 1, calls every 0.5 s keep walking; once calls
        /// stop, Update turns walk off about 1 s after the last one.
        /// </summary>
        public void UpdateMove()
        {
            timeMove = animationTimeMove;
            StartMove();
        }

        public void StartMove()
        {
            m_Animator.SetBool(heshAnimationWalk, true);
        }


        public void StopMove()
        {
            m_Animator.SetBool(heshAnimationWalk, false);
        }

        /// <summary>
        /// timeMove starts at 0, so walk is off from the first frame; once below zero, StopMove
        /// runs every frame until UpdateMove resets the timer.
        /// </summary>
        void Update()
        {
            timeMove -= Time.deltaTime;
            if (timeMove < 0)
            {
                StopMove();
            }
        }
    }
}
