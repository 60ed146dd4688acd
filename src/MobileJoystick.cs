/*
 * A UI handle that follows the pointer while dragged and returns to its Awake position when
 * released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MobileJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler

{

    Vector2 startPosition;

    void Awake()
    {
        // Stored as a Vector2, so z is dropped here and comes back as 0 on release.
        startPosition = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.position = startPosition;
    }

}
