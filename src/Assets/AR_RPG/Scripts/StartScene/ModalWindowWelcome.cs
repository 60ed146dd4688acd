/*
 * Welcome modal that animates windowRoot's scale with a coroutine driven by unscaled time, so it
 * still plays while the game is paused. Show activates root and grows the window from 0.1 to 1
 * over 0.2 s. OnPressButton shrinks it to 0.001 and then runs OnPressCenter. The isAnimated flag
 * ignores further presses while the hide plays. Hide only deactivates root, with no animation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class ModalWindowWelcome:MonoBehaviour
    {
        public Action OnPressCenter;
        public Transform root;
        public Transform windowRoot;
        /// <summary>
        /// True from the start of the hide animation until its end callback runs.
        /// </summary>
        bool isAnimated = false;

        public bool isShow()
        {
            return root.gameObject.activeSelf;
        }

         void AnimationShow(Action OnEnd = null)
         {
             // Stopping any running animation first keeps a show and a hide from fighting over the
             // same scale.
             StopAllCoroutines();
             windowRoot.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
             StartCoroutine(ShowWindow(windowRoot.transform, 1f, 0.2f, OnEnd));
         }
        
         void AnimationHide(Action OnEnd = null)
         {
             StopAllCoroutines();
             windowRoot.transform.localScale = new Vector3(1f,1f,1f);
             StartCoroutine(ShowWindow(windowRoot.transform, 0.001f, 0.2f, OnEnd));
         }
         
        public IEnumerator ShowWindow(Transform scaleObj, float scaleTo, float time, Action OnEnd = null)
        {
            Vector3 vScaleTo = new Vector3(scaleTo, scaleTo, 1);
            // Speed is the distance over the time so the move takes about that long; from 0.1 to 1
            // the x,y distance is about 1.27, giving about 6.4 units per second over 0.2 s.
            float distance = Vector2.Distance(vScaleTo, scaleObj.localScale);
            float speedScale = distance / time;
            // Distance is measured before each move, so the loop ends, and OnEnd runs, one frame
            // after the target scale is reached.
            while (distance > 0)
            {
                distance = Vector3.Distance(vScaleTo, scaleObj.localScale);
                Vector3 scale = Vector3.MoveTowards(scaleObj.localScale, vScaleTo, speedScale * Time.unscaledDeltaTime);
                scaleObj.localScale = scale;
                yield return null;
            }
            if (OnEnd != null) OnEnd();
        }
        
        
        public void Show()
        {
            if (root != null)
                root.gameObject.SetActive(true);
            AnimationShow();
        }

        public void OnPressButton()
        {
            if (isAnimated)
            {
                return;
            }

            AnimationHide(() =>
            {
                isAnimated = false;
                LanchAction(OnPressCenter);
            });
            // Setting the flag after StartCoroutine is safe: the first step stops at the first
            // yield, and the distance to 0.001 is non-zero, so OnEnd cannot run before this line.
            isAnimated = true;
        }

        private void LanchAction(Action OnAction)
        {
            if (OnAction != null)
            {
                OnAction();
            }
        }
        
        public void Hide()
        {
            if (root != null)
                root.gameObject.SetActive(false);
        }
        
        
        
    }
}
