/*
 * In debug builds only, forces the WebSocket client to disconnect without reconnecting `time`
 * seconds after each enable, and keeps the object alive across scene loads.
 */
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;
using UnityEngine.UI;

public class DebugDisconnect : MonoBehaviour
{
    public float time;

    private void OnEnable()
    {
        // Clears a disconnect still pending from an earlier enable, so re-enabling restarts the
        // countdown instead of queuing a second call.
        CancelInvoke();
        
        if (Debug.isDebugBuild)
        {
            Invoke("InvokeDisconnect", time);
        }
    }

    void Start()
    {
        if (Debug.isDebugBuild)
        {
            DontDestroyOnLoad(gameObject);
        }
        
    }

    public void InvokeDisconnect()
    {
        WebSocketClient.ForceDisconnectWithoutReconnection();
    }
    
    void Update()
    {
        
    }
}
