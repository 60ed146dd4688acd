// Stands in for the Simple Touch Controller asset (an on-screen joystick): it reports the touch position
// that the Player or a test sets with SetTouchPosition (zero until set).
using UnityEngine;

public class SimpleTouchController : MonoBehaviour
{
    Vector2 touchPosition;

    public Vector2 GetTouchPosition { get { return touchPosition; } }

    public void SetTouchPosition(Vector2 position) { touchPosition = position; }
}
