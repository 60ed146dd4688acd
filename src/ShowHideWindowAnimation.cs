/*
 * Scales windowRoot up from 0.1 to 1 to show it and down to 0.001 to hide it, each over about 0.2
 * s of unscaled time, then calls the optional OnEnd. Starting either animation stops any coroutine
 * running on this component, so an interrupted animation's OnEnd never runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShowHideWindowAnimation : MonoBehaviour
{
    public Transform windowRoot; // нужно чтоб всплывала анимация

    public void AnimationShow(System.Action OnEnd = null)
    {
        StopAllCoroutines();
        windowRoot.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        StartCoroutine(ShowWindow(windowRoot.transform, 1.0f, 0.2f, OnEnd));
    }

    public void AnimationHide(System.Action OnEnd = null)
    {
        StopAllCoroutines();

        windowRoot.transform.localScale = new Vector3(1, 1, 1);
        StartCoroutine(ShowWindow(windowRoot.transform, 0.001f, 0.2f, OnEnd));
    }

    /// <summary>
    /// Uses the same constant-speed move as ModalQuestionWindow.ShowWindow, with speed taken from
    /// the starting x/y distance divided by time.
    /// </summary>
    IEnumerator ShowWindow(Transform scaleObj, float scaleTo, float time, System.Action OnEnd = null)
    {
        Vector3 vScaleTo = new Vector3(scaleTo, scaleTo, 1.0f);
        float distance = Vector2.Distance(vScaleTo, scaleObj.localScale);

        float speedScale = distance / time;
        while (distance > 0)
        {
            distance = Vector3.Distance(vScaleTo, scaleObj.localScale);
            Vector3 scale = Vector3.MoveTowards(scaleObj.localScale, vScaleTo, speedScale * Time.unscaledDeltaTime);
            scaleObj.localScale = scale;

            yield return null;
        }
        if (OnEnd != null)
            OnEnd();
    }
}
