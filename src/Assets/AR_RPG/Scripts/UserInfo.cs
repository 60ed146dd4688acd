/*
 * Static player name and id; the name starts as an empty string.
 */
namespace Assets.AR_RPG.Scripts
{
    public class UserInfo
    {
        public static string gameCenterName = string.Empty;

        public static string gameCenterId;
    }
}
