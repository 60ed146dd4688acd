using Assets.AR_RPG.Scripts.Utils.StatsUtils;

namespace Assets.AR_RPG.Scripts.UI.UpdateEvents
{
    /// <summary>
    /// Listener of UpdateStateHandler: OnCharUpdate for every character whose stats change,
    /// OnPlayerCharUpdate in addition for the current player's character.
    /// </summary>
    public interface IListenerCharUpdate
    {
        /// <summary>
        /// When true, adding the listener replays the current player's stats at once.
        /// </summary>
        bool isUpdateStatToInit { get; }

        void OnCharUpdate(long objectId, StatsCollection stats);

        void OnPlayerCharUpdate(long objectId, StatsCollection stats);
    }
}
