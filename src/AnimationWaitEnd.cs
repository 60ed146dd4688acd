/*
 * Forwards Unity's enter and exit callbacks for an animator state to the assigned delegates,
 * passing itself so the listener can read currentAction and tell which state fired.
 */
using System;
using UnityEngine;

/// <summary>
/// технологический класс, который сообщает аниматору о том, 
/// что анимация закончилась
/// </summary>
public class AnimationWaitEnd : StateMachineBehaviour
{
    /// <summary>
    /// Set per state in the animator; listeners read it through the instance passed to the
    /// callbacks.
    /// </summary>
    public ActionAnimator currentAction;
    public Action<AnimationWaitEnd> OnStateExitAction;
    public Action<AnimationWaitEnd> OnStateEnterAction;

    public enum ActionAnimator
    {
        Idle,
        Walk,
        Attack,
        Dodge,
        Art,
        Dead,
        Dodge2,
        Damage,
        Fail,
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // With no listener assigned the exit passes straight to the base handling; otherwise the
        // listener runs first.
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

    /// <summary>
    /// Only delegates to the base update and adds no behaviour.
    /// </summary>
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Animations.AnimatorControllerPlayable controller)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
    }
}
