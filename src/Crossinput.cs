/*
 * Writes four named virtual axes into Unity Standard Assets' CrossPlatformInputManager every
 * frame. Movement comes from the WASD keys or the left touch controller, and rotation comes from
 * the right touch controller. Start creates and registers the axes, so other scripts can read them
 * by name only after it has run. OnDestroy unregisters them using the same names.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Crossinput : MonoBehaviour
{
    public SimpleTouchController leftController;
    public SimpleTouchController rightController;

    public float mouseRotationSpeed;

    /// <summary>
    /// The axis names are the strings passed in Start; OnDestroy and any reader must use the same
    /// spelling, including "verticalRotata".
    /// </summary>
    CrossPlatformInputManager.VirtualAxis horizontalMove ;
    CrossPlatformInputManager.VirtualAxis verticalMove ;

    CrossPlatformInputManager.VirtualAxis horizontalRotate ;
    CrossPlatformInputManager.VirtualAxis verticalRotata;


    private Vector3 startMousePosition;
    void Start ()
    {
        horizontalMove = new CrossPlatformInputManager.VirtualAxis("horizontalMove");
        verticalMove = new CrossPlatformInputManager.VirtualAxis("verticalMove");
        horizontalRotate = new CrossPlatformInputManager.VirtualAxis("horizontalRotate");
        verticalRotata = new CrossPlatformInputManager.VirtualAxis("verticalRotata");
        CrossPlatformInputManager.RegisterVirtualAxis(horizontalMove);
        CrossPlatformInputManager.RegisterVirtualAxis(verticalMove);
        CrossPlatformInputManager.RegisterVirtualAxis(horizontalRotate);
        CrossPlatformInputManager.RegisterVirtualAxis(verticalRotata);

        // Baseline for the per-call mouse movement in MouseRotate.
        startMousePosition = Input.mousePosition;
    }

    void OnDestroy()
    {
        CrossPlatformInputManager.UnRegisterVirtualAxis("horizontalMove");
        CrossPlatformInputManager.UnRegisterVirtualAxis("verticalMove");
        CrossPlatformInputManager.UnRegisterVirtualAxis("horizontalRotate");
        CrossPlatformInputManager.UnRegisterVirtualAxis("verticalRotata");
    }
    void Update ()
    {
        // Keys set the movement axes; an active left touch takes precedence over them.
        UpdateControlButtons();
        // A zero touch vector counts as no touch, so the keys keep control. Any non-zero touch
        // replaces both movement axes for that frame.
        if (leftController.GetTouchPosition.sqrMagnitude > 0f)
        {
            horizontalMove.Update(leftController.GetTouchPosition.x);
            verticalMove.Update(leftController.GetTouchPosition.y);
        }
        horizontalRotate.Update(rightController.GetTouchPosition.x);
        verticalRotata.Update(rightController.GetTouchPosition.y);
    }

    /// <summary>
    /// The axis value is the mouse movement since the last call, inverted, times mouseRotationSpeed
    /// and deltaTime. For example, moving 10 px right with speed 2 at 0.02 s gives -0.4.
    /// </summary>
    void MouseRotate()
    {
        Vector3 offset = startMousePosition- Input.mousePosition;
        startMousePosition = Input.mousePosition;
        horizontalRotate.Update(offset.x * mouseRotationSpeed*Time.deltaTime);
        verticalRotata.Update(offset.y * mouseRotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// W wins over S and D wins over A when both are held. With neither key held, the axis is set
    /// back to 0.
    /// </summary>
    void UpdateControlButtons()
    {
        if(Input.GetKey(KeyCode.W))
        {
            verticalMove.Update(1);
        }
        else if(Input.GetKey(KeyCode.S))
        {
            verticalMove.Update(-1);
        }
        else
        {
            verticalMove.Update(0);
        }


        if(Input.GetKey(KeyCode.D))
        {
            horizontalMove.Update(1);
        }
        else if(Input.GetKey(KeyCode.A))
        {
            horizontalMove.Update(-1);
        }
        else
        {
            horizontalMove.Update(0);
        }
    }
}
