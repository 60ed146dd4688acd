// Replaces websocket-sharp's CloseEventArgs, over System.Net.WebSockets.ClientWebSocket (see WebSocket.cs).
using System;

namespace WebSocketSharp
{
    /// <summary>
    /// Why a connection ended, for <see cref="WebSocket.OnClose"/>: the close code (1000 normal, 1006 lost
    /// without a close frame, or the server's own), a readable reason and whether both sides exchanged close
    /// frames.
    /// </summary>
    public class CloseEventArgs : EventArgs
    {
        public CloseEventArgs(ushort code, string reason, bool wasClean)
        {
            Code = code;
            Reason = reason ?? string.Empty;
            WasClean = wasClean;
        }

        public ushort Code { get; private set; }

        public string Reason { get; private set; }

        public bool WasClean { get; private set; }
    }
}
