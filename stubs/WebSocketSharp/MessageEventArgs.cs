// Replaces websocket-sharp's MessageEventArgs, over System.Net.WebSockets.ClientWebSocket (see WebSocket.cs).
using System;
using System.Text;

namespace WebSocketSharp
{
    /// <summary>
    /// One complete message received by <see cref="WebSocket.OnMessage"/>: a text or a binary one.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        private readonly byte[] rawData;
        private string data;

        public MessageEventArgs(bool isText, byte[] rawData)
        {
            IsText = isText;
            this.rawData = rawData ?? new byte[0];
        }

        /// <summary>True for a text message, false for a binary one.</summary>
        public bool IsText { get; private set; }

        public bool IsBinary
        {
            get { return !IsText; }
        }

        /// <summary>The message as UTF-8 text (a binary message is decoded the same way).</summary>
        public string Data
        {
            get
            {
                if (data == null)
                    data = Encoding.UTF8.GetString(rawData);
                return data;
            }
        }

        /// <summary>The message's bytes as received.</summary>
        public byte[] RawData
        {
            get { return rawData; }
        }
    }
}
