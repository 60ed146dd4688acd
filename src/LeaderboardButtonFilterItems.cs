/*
 * Binds the toggle button base to the leaderboard sub-filter type.
 */
using Assets.AR_RPG.Scripts.UI;

public class LeaderboardButtonFilterItems : ButtonToggleSwitchBase<LeaderboardSwitchFilterItems.SwitchType>
{

}
