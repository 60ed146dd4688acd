/*
 * Takes pointer down and up events without acting on them and accepts every raycast location, so
 * no hit on it is filtered out.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PressMy : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, ICanvasRaycastFilter
{
    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return true;
    }

    void Update()
    {
    
    }
}
