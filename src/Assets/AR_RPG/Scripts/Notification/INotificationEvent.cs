namespace Assets.AR_RPG.Scripts.Notification
{
    /// <summary>
    /// The in-game notification button: told how many notifications wait.
    /// </summary>
    public interface INotificationEvent
    {
        void ChangeCountNotifications(int current);
    }
}
