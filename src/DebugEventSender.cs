/*
 * Sends the contents of each assigned text asset as a custom WebSocket event, either on a button
 * press or on a timer that can repeat every `delay` seconds.
 */
using Assets.NetworkApi.Scripts.WebSocket;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class DebugEventSender: MonoBehaviour
{
    public TextAsset[] textMessage;

    public float delay;
    public bool startTimer = false;
    public bool repeat = false;

    private void Start()
    {
        if (startTimer)
        {
            Invoke("Send", delay);
        }
        
    }

    void Send()
    {
        OnPressButton();

        // `repeat` is read again on every send, so clearing it at runtime stops the loop after the
        // current send.
        if (repeat)
        {
            Invoke("Send", delay);
        }
    }

    public void OnPressButton()
    {
        // Messages go out in array order, and an empty array sends nothing.
        foreach (var text in textMessage)
        {
            WebSocketClient.SendCustomEventMessage(text.text);
        }
    }
}
