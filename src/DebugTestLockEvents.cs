/*
 * Offers three button hooks. One sends the text asset's contents as a custom WebSocket event
 * message. The other two add and remove the "event.achievement_unlocked" name in WebSocketEvents'
 * freeze list.
 */
using UnityEngine;

using Assets.NetworkApi.Scripts.WebSocket;

public class DebugTestLockEvents : MonoBehaviour {
    public TextAsset textMessage;
    
	public void OnPressButton () {
        WebSocketClient.SendCustomEventMessage(textMessage.text);


    }

    public void OnFroozeEvents()
    {
        WebSocketEvents.AddFreezeJsonNameEvent(
        "event.achievement_unlocked");
    }


    public void OnUnfroozenEvents()
    {
        WebSocketEvents.RemoveFreezeJsonNameEvent("event.achievement_unlocked");
    }


}
