namespace Assets.AR_RPG.Scripts
{
    /// <summary>
    /// Error of a server answer, compared with a reply's error as a byte.
    /// </summary>
    public enum NetworkAnswerErrorType : byte
    {
        NoError = 0
    }
}
