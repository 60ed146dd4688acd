/*
 * Every frame, copies the pressed state of four on-screen PressedButtons into static flags, so
 * other code can read directional input without a reference to this object. Readers running
 * earlier in the same frame see the previous frame's values.
 */
using Assets.AR_RPG.Scripts.ArScene;
using UnityEngine;
using UnityEngine.UI;

public class MoveButtons : MonoBehaviour
{

    public static bool isLeft;
    public static bool isRight;
    public static bool isUp;
    public  static bool isDown;

    public PressedButton pressLeft;
    public PressedButton pressRight;
    public PressedButton pressUp;
    public PressedButton pressDown;

    private void Update()
    {
        isLeft = pressLeft.isPress;
        isRight = pressRight.isPress;
        isUp = pressUp.isPress;
        isDown = pressDown.isPress;
    }
}
