/*
 * Reports animator state enter and exit to assigned delegates for the power place animation
 * states, passing itself so the listener can read currentAction.
 */
using System;
using UnityEngine;

/// <summary>
/// технологический класс, который сообщает аниматору о том, 
/// что анимация закончилась
/// </summary>
public class AnimationWaitEndPowerPlace : StateMachineBehaviour
{
    /// <summary>
    /// Chosen per state in the animator from the four power place values, and read by the listener
    /// from the instance it receives.
    /// </summary>
    public ActionAnimator currentAction;
    public Action<AnimationWaitEndPowerPlace> OnStateExitAction;
    public Action<AnimationWaitEndPowerPlace> OnStateEnterAction;

    public enum ActionAnimator
    {
        StartClotToPowerPlace,
        StartClot,
        EndClot,
        EndPowerPlace
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The listener is called before the base exit handling, and only when one is assigned.
        if (OnStateExitAction != null)
        {
            OnStateExitAction(this);
        }
        base.OnStateExit(animator, stateInfo, layerIndex);
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnStateEnterAction != null)
        {
            OnStateEnterAction(this);
        }        
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Animations.AnimatorControllerPlayable controller)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
    }
}
