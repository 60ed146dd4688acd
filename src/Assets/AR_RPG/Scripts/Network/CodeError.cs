namespace Assets.AR_RPG.Scripts.Network
{
    /// <summary>
    /// Values of a reply's code.
    /// </summary>
    public static class CodeError
    {
        public const int OK = 0;
    }
}
