namespace Assets.NetworkApi.Scripts.Api.Commands.Chat
{
    /// <summary>
    /// Chat channel. Sent by name (ToString) and read back by name.
    /// </summary>
    public enum ChatMessageType
    {
        Public,
        Group,
        System
    }
}
