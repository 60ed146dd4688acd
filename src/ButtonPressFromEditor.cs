/*
 * On a button press, invokes eventSend if it is assigned. If metod is non-empty, it then calls
 * Unity's SendMessage with that method name on target's GameObject.
 */
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

public class ButtonPressFromEditor : MonoBehaviour
{
    [System.Serializable]
    public class MyEvent : UnityEngine.Events.UnityEvent
    {
    }

	public MyEvent eventSend;
    public Transform target;
    public string metod;

    public void OnPressButton()
    {
        if (eventSend != null)
        {
            eventSend.Invoke();
        }

        if (!string.IsNullOrEmpty(metod))
        {
            // SendMessage looks for the method on every component of target's GameObject.
            target.SendMessage(metod);
        }
    }
}
