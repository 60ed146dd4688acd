/*
 * Toggle switcher for the two leaderboard sub-filters; SetFilterItem picks one by passing it to
 * the base OnPressButtonFilter.
 */
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using UnityEngine;

public class LeaderboardSwitchFilterItems : ToggleSwitcherBase<LeaderboardSwitchFilterItems.SwitchType>
{
    [System.Serializable]
    public enum SwitchType
    {
        First,
        Second,
    }

    public void SetFilterItem(SwitchType type)
    {
        OnPressButtonFilter(type);
    }
}
