namespace Assets.AR_RPG.Scripts.Notification
{
    /// <summary>
    /// Kinds of notifications; NotificationController keeps one list for each.
    /// </summary>
    public enum NotificationEventType
    {
        None,
        Common,
        LevelChange,
        AchievementUnlocked,
        PushMessage
    }
}
