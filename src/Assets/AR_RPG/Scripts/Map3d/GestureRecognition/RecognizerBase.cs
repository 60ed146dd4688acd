/*
 * Common base for gesture recognizers. Update checks whether the pointer is over any UI raycast
 * target, and once a press is over UI it skips the subclass's OnUpdateAfter until every touch is
 * released. Subclasses put their gesture logic in OnUpdateAfter and share the touch count and
 * pointer position helpers. Without touch support, the left mouse button counts as one touch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    /// <summary>
    /// Базовый распознаватель жестов
    /// </summary>
    public abstract class RecognizerBase : MonoBehaviour
    {
        /// <summary>
        /// Коэффициент соотношения разрешения устройств 
        /// чем он выше тем чувствительней. 
        /// </summary>
        public float referenceResolution = 400;

        public float pixelDragThreshold = 10;

        protected bool isStartDrag = false;
        protected bool isUiPoint = false;

        /// <summary>
        /// Any raycast hit through the current EventSystem counts as UI; with no EventSystem,
        /// nothing does.
        /// </summary>
        protected bool CheckUi(Vector2 screenPosition)
        {
            if (EventSystem.current != null)
            {
                //Обновление переменных по проверки коснулись UI
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                pointerEventData.position = screenPosition;
                List<RaycastResult> raycastResults = new List<RaycastResult>();
                EventSystem.current.RaycastAll(pointerEventData, raycastResults);
                if (raycastResults.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        protected Vector2 GetInputPosition()
        {
            return Input.mousePosition;
        }

        protected int GetTouchCount()
        {
            if (Input.touchSupported)
            {
                return Input.touchCount;
            }
            else
            {
                return Input.GetMouseButton(0) ? 1 : 0;
            }
        }


        public virtual void Update()
        {
            if (CheckUi(GetInputPosition()))
            {
                isUiPoint = true;
            }
			
            // Runs after the UI check, so hovering over UI with nothing pressed still lets
            // OnUpdateAfter run.
            if (GetTouchCount() == 0)
            {
                isUiPoint = false;
            }
			
            if (!isUiPoint)
            {
                OnUpdateAfter();
            }
        }

        protected bool IsDragThreshold(Vector2 startDrag, Vector2 endDrag)
        {
            var dragDistance = Vector2.Distance(startDrag, endDrag);

           
            // isStartDrag latches: once a drag passes the threshold, later calls return true for
            // any distance until a subclass clears it. With threshold 10, a first distance of 12
            // starts the drag.
            if (dragDistance > pixelDragThreshold || isStartDrag)
            {
                isStartDrag = true;
                return true;
            }

            return false;
        }

        protected abstract void OnUpdateAfter();
    }
}
