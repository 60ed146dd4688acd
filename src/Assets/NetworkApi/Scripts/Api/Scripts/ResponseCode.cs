namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    /// <summary>
    /// Values of BaseReply.code.
    /// </summary>
    public static class ResponseCode
    {
        public const int OK = 0;
    }
}
