/*
 * Plays an animator bool and calls back when a state behaviour of the chosen kind is entered. The
 * behaviours are cached on the first Play. Each matching behaviour gets a one-shot callback; the
 * first to fire runs OnEnd and clears the callbacks on all of them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
	public class PowerPlaceMarkerPlayAnimation : MonoBehaviour
	{
		public Animator m_Animator;
		private AnimationWaitEndPowerPlace[] state;

		public void Play(string animation, AnimationWaitEndPowerPlace.ActionAnimator waitAction, Action OnEnd)
		{
			Init();
			m_Animator.SetBool(animation, true);

			WaitEndPlay(waitAction, () =>
			{
				if (OnEnd != null) OnEnd();
			});
		}

		private void Init()
		{
			if (state == null)
			{
				// WaitEndPlay reads this cache, so it needs Init to have run first, as Play
				// ensures.
				state = m_Animator.GetBehaviours<AnimationWaitEndPowerPlace>();
			}
		}

		public void WaitEndPlay(AnimationWaitEndPowerPlace.ActionAnimator waitAction, Action OnEndAction)
		{
			var states = state.Where(x => x.currentAction == waitAction);
			// The matches are turned into an array once, so the reset below clears the same set
			// that got the callbacks.
			var animationWaitEnds = states as AnimationWaitEndPowerPlace[] ?? states.ToArray();
			foreach (var s in animationWaitEnds)
			{
				s.OnStateEnterAction = end =>
				{
					if (OnEndAction != null)
						OnEndAction();
					//Reset call back
					foreach (var animationWaitEnd in animationWaitEnds)
					{
						animationWaitEnd.OnStateEnterAction = null;
					}
					OnEndAction = null;
				};
			}
		}
	}
}
