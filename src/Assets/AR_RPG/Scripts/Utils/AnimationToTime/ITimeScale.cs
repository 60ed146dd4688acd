namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime
{
    /// <summary>
    /// Playback speed: animations multiply Time.deltaTime by it.
    /// </summary>
    public interface ITimeScale
    {
        float timeScale { get; }
    }
}
