/*
 * Lays out a row of 3D objects one screen width apart and scrolls between them with buttons or a
 * one-finger swipe, reporting the selected item's data through OnSwitchTo. Callers fill the list
 * with AddObject, may Sort it, and then call Recalculate. Recalculate positions the objects,
 * refreshes the next and previous buttons and announces the current item. Every frame, Update
 * eases rootModels toward the current object. The RecognizerBase override OnUpdateAfter turns a
 * finished single touch into NextScreen or PreviousScreen.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using System;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.Map3d.GestureRecognition;

namespace Assets.AR_RPG.Scripts.Map3d.SelectKeepers
{
    public class HorizontalSwipeObjects<T> : RecognizerBase
    {

        public Transform rootModels;
        public float speedScroll;
        public int currentIndex;

        public Button buttonNext;
        public Button buttonPrevious;
        public Camera cameraModels;
        public Action<T> OnSwitchTo;

        /// <summary>
        /// Overwritten with the measured screen width on every RecalculateObjectsPosition, so the
        /// inspector value only matters before the first layout.
        /// </summary>
        public float offset = 500f;
        /// <summary>
        /// Depth in front of cameraModels, used both to measure the screen width and as each
        /// object's local z.
        /// </summary>
        public float offsetFromCamera = 1f;

        private class Item
        {
            public T info;
            public Transform tr;
        }
        /// <summary>
        /// The order of this list is the swipe order, and currentIndex indexes into it.
        /// </summary>
        List<Item> swipeObjects = new List<Item>();

        private bool isStartTouch;
        private Vector2 lastInputPosition;

        /// <summary>
        /// Converts the bottom-left and bottom-right screen corners to world points at
        /// offsetFromCamera depth and returns the distance between them, which is how wide one
        /// screen is in world units at that depth.
        /// </summary>
        private float CalculateStep()
        {


            Vector3 start = cameraModels.ScreenToWorldPoint(new Vector3(0, 0, offsetFromCamera));
            Vector3 end = cameraModels.ScreenToWorldPoint(new Vector3(Screen.width, 0, offsetFromCamera));

            return Vector3.Distance(start, end);

        }

        /// <summary>
        /// currentIndex is left unchanged; the Count checks in SwitchTo and Update stop a stale
        /// index from being read.
        /// </summary>
        public void Clear()
        {
            swipeObjects.Clear();
        }
        public void AddObject(Transform addObject, T info)
        {

            Item item = new Item()
            {
                info = info,
                tr = addObject
            };
            swipeObjects.Add(item);
        }
        /// <summary>
        /// Order matters: positions must exist before Update targets them, and buttons are
        /// refreshed before OnSwitchTo fires.
        /// </summary>
        public void Recalculate()
        {

            RecalculateObjectsPosition();
            UpdateButtons();
            SwitchTo();
        }
        public void RemoveObject()
        {

        }

        /// <summary>
        /// When already on the last item it stays there, but still re-announces that item through
        /// OnSwitchTo.
        /// </summary>
        public void NextScreen()
        {
            if (swipeObjects.Count > currentIndex + 1)
                currentIndex++;

            SwitchTo();
            UpdateButtons();

        }



        public void PreviousScreen()
        {
            if (currentIndex > 0)
                currentIndex--;

            SwitchTo();
            UpdateButtons();
        }
        /// <summary>
        /// Reorders the items only; call Recalculate afterwards so the positions and the announced
        /// item follow the new order.
        /// </summary>
        public void Sort(Comparison<T> comparison)
        {
            swipeObjects.Sort((item, item1) => comparison(item.info, item1.info));
        }
        /// <summary>
        /// Requires OnSwitchTo to be assigned whenever the list has an item at currentIndex.
        /// </summary>
        private void SwitchTo()
        {
            if (swipeObjects.Count > currentIndex)
            {
                Item item = swipeObjects[currentIndex];
                OnSwitchTo(item.info);
            }

        }

        /// <summary>
        /// With an empty list, Count - 1 is -1, so both buttons end up hidden at index 0.
        /// </summary>
        public void UpdateButtons()
        {
            if (currentIndex >= swipeObjects.Count - 1)
            {
                buttonNext.gameObject.SetActive(false);
            }
            else
            {
                buttonNext.gameObject.SetActive(true);
            }

            if (currentIndex == 0)
            {
                buttonPrevious.gameObject.SetActive(false);
            }
            else
            {
                buttonPrevious.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Example: if one screen spans 2 world units, the items sit at x 0, 2 and 4, each at z
        /// offsetFromCamera.
        /// </summary>
        public void RecalculateObjectsPosition()
        {
            offset = CalculateStep();
            for (int i = 0; i < swipeObjects.Count; i++)
            {
                Item item = swipeObjects[i];
                item.tr.localPosition = new Vector3(i * offset, 0f, offsetFromCamera);
            }
        }
        public override void Update()
        {
            if (swipeObjects.Count > currentIndex)
            {
                Item item = swipeObjects[currentIndex];
                var pos = item.tr.transform.localPosition;
                // Only x follows the item, and it is negated so the current object lands where
                // item 0 sits at rest; y and z keep rootModels' current values. In the example
                // above, index 2 targets x -4.
                Vector3 targetPosition = new Vector3(-pos.x, rootModels.position.y, rootModels.position.z);
                // Lerp by deltaTime times speedScroll closes a fraction of the gap each frame; the
                // 0.0005 cutoff stops the easing once the remaining distance is negligible.
                if (Vector3.Distance(rootModels.position, targetPosition) > 0.0005)
                    rootModels.position = Vector3.Lerp(rootModels.position, targetPosition, Time.deltaTime * speedScroll);
            }
            base.Update();
        }
        private void Start()
        {
            buttonNext.onClick.AddListener(OnPressButtonNext);
            buttonPrevious.onClick.AddListener(OnPressButtonPrevious);
        }

        private void OnPressButtonPrevious()
        {
            PreviousScreen();
        }
        private void OnPressButtonNext()
        {
            NextScreen();
        }

        protected override void OnUpdateAfter()
        {
            // A gesture starts when exactly one touch appears and no gesture is in progress; its
            // start point is remembered.
            if (GetTouchCount() == 1&&!isStartTouch)
            {
                isStartTouch = true;
                lastInputPosition = GetInputPosition();
            }

            // Lifting the finger or adding a second one ends the gesture, which counts as a swipe
            // only when the movement exceeds pixelDragThreshold. Example: a drag from x 500 to x
            // 300 gives a difference of +200, a leftward drag, so NextScreen runs.
            if (GetTouchCount() == 0 || GetTouchCount() > 1)
            {
                if (isStartTouch)
                {
                    isStartTouch = false;
                    Vector2 pos = GetInputPosition();
                    if ((lastInputPosition - pos).magnitude > pixelDragThreshold)
                    {
                        if ((lastInputPosition - pos).x > 0)
                        {
                            NextScreen();
                        }
                        else
                        {
                            PreviousScreen();
                        }
                    }
                }
            }
        }
    }
}
