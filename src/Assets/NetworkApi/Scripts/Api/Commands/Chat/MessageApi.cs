/*
 * Plain data holder for one message: its id, text, read flag, sender and recipient ids, creation
 * time and avatar URL.
 */
namespace Assets.NetworkApi.Scripts.Api.Commands.Chat
{
    public class MessageApi
    {
        public long messageId;
        public string payload;
        public bool read;
        public int senderId;
        public int recipientId;
        public long created;
        public string avatarUrl;
    }
}
