namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    /// <summary>
    /// Values of BaseReply.error.
    /// </summary>
    public static class ErrorCodes
    {
        public const int NO_ERROR = 0;
    }
}
