/*
 * Runs the leaderboard screen. Three main tabs, chosen through SwitchSortType, each have two
 * sub-filters, and the pair of main tab index and sub-filter picks one SortType. That SortType's
 * name is sent as the sort order through the Leaderboard component. When a reply arrives,
 * ShowLeaders fills one line per row, outlines the requesting character's row and fills that
 * character's separate line. The same SortType decides both the column title and which statistic
 * each line shows.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.Group;
using UnityEngine.UI;
using Assets.NetworkApi.Scripts.Api.Commands;
using Assets.NetworkApi.Scripts.Api.Commands.Leaderboard;
using Assets.AR_RPG.Scripts.Localization;
using Assets.NetworkApi.Scripts.Api;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Leaderboard
{
    public class LeaderboardController : AwakeAfterCharInitBase
    {
        public Text recordName;
        public Leaderboard group;        
        public ListCreator list;
        public PlayerLine playerLine;
        public LeaderboardSwitchFilterItems switchFilterItems;
        public Text firstTabSubFilter;
        public Text secondTabSubFilter;

        /// <summary>
        /// Indexed by fraction in the order hunter, witch, vampire, werewolf, so the array needs at
        /// least four entries.
        /// </summary>
        public Sprite[] fractionIcon;

        /// <summary>
        /// The member names are sent to the server as they are via ToString, so renaming one
        /// changes the request.
        /// </summary>
        public enum SortType
        {
            level = 0,
            battle_wins,
            places_captured,
            stashes_clean_out, //Caches
            arena_battles,
            arena_battle_wins,
        }

        public SortType sortBy;
        /// <summary>
        /// Starts as First and is overwritten by each filter callback; it is kept so a main-tab
        /// change can reuse the current sub-filter.
        /// </summary>
        private LeaderboardSwitchFilterItems.SwitchType switchSubType;
        /// <summary>
        /// Main tab index; only 0 to 2 change sortBy, and other values leave it as it was.
        /// </summary>
        private int indexMainSwinchTab;

        /// <summary>
        /// Callbacks are set first so that later filter changes and list refreshes reach this
        /// controller; SwitchSortType(0) then sets the labels and sends the first request.
        /// </summary>
        protected override void InitSceneAwake()
        {
            switchFilterItems.OnFilterByType = OnFilterByType;
            list.updateList = GetLeaders;
            indexMainSwinchTab = 0;
            switchFilterItems.SetCurrentFilter(LeaderboardSwitchFilterItems.SwitchType.First);
            SwitchSortType(0);
        }

        /// <summary>
        /// Tab 0 gives level or battle_wins, tab 1 places_captured or stashes_clean_out, and tab 2
        /// arena_battle_wins or arena_battles, for First or Second respectively. For example, tab 1
        /// with Second sends "stashes_clean_out". A request is sent every time, even when sortBy
        /// did not change.
        /// </summary>
        private void OnFilterByType(LeaderboardSwitchFilterItems.SwitchType switchType)
        {
            switchSubType = switchType;
            if(switchSubType == LeaderboardSwitchFilterItems.SwitchType.First)
            {
                switch (indexMainSwinchTab)
                {
                    case 0:
                        sortBy = SortType.level;
                        break;
                    case 1:
                        sortBy = SortType.places_captured;
                        break;
                    case 2:
                        sortBy = SortType.arena_battle_wins;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (indexMainSwinchTab)
                {
                    case 0:
                        sortBy = SortType.battle_wins;
                        break;
                    case 1:
                        sortBy = SortType.stashes_clean_out;
                        break;
                    case 2:
                        sortBy = SortType.arena_battles;
                        break;
                    default:
                        break;
                }
            }
            GetLeaders();
        }

        /// <summary>
        /// Updates the two sub-filter labels for the tab, then re-applies the current sub-filter,
        /// which recomputes sortBy and requests a fresh list.
        /// </summary>
        public void SwitchSortType(int index)
        {
            indexMainSwinchTab = index;
            switch (index)
            {
                case 0:
                    firstTabSubFilter.text = Localization.Localization.GetCommon("level");
                    secondTabSubFilter.text = Localization.Localization.GetCommon("Wins");
                    break;
                case 1:
                    firstTabSubFilter.text = Localization.Localization.GetCommon("power_places");
                    secondTabSubFilter.text = Localization.Localization.GetCommon("caches");
                    break;
                case 2:
                    firstTabSubFilter.text = Localization.Localization.GetCommon("Wins");
                    secondTabSubFilter.text = Localization.Localization.GetCommon("total");
                    break;
                default:
                    break; 
            }
            OnFilterByType(switchSubType);
        }

        public void GetLeaders()
        {
            group.GetLeaders(SortToString());
        }

        /// <summary>
        /// The "G" format gives the member name, so SortType.arena_battles becomes "arena_battles".
        /// </summary>
        private string SortToString()
        {
            return sortBy.ToString("G");
        }

        public void ShowLeaders(GetLeaderboard.Reply reply)
        {
            // CreateList must produce as many objects as there are rows, because the loop walks
            // list.objects but reads reply.rows at the same index.
            list.CreateList(reply.rows.Length);
            if (reply.rows.Length > 0)
            {
                for (int i = 0; i < list.objects.Length; i++)
                {
                    var line = list.objects[i].GetComponent<PlayerLine>();
                    SetInfoLine(line, reply.rows[i]);
                    // Only the line whose character id matches reply.self gets the outline; every
                    // other line has it switched off.
                    if (reply.rows[i].character.characterId == reply.self.character.characterId)
                    {
                        line.outline.SetActive(true);
                    }
                    else
                    {
                        line.outline.SetActive(false);
                    }
                }
            }
            ChangeNameRecord();
            // The player's own line is filled from reply.self, whatever its position in the list.
            SetInfoLine(playerLine, reply.self);
        }

        /// <summary>
        /// arena_battles uses the common "total" text instead of a leaderboard name; any unlisted
        /// value falls back to the level title.
        /// </summary>
        void ChangeNameRecord()
        {
            switch (sortBy)
            {
                case SortType.level:
                    recordName.text = Localization.Localization.GetLeaderboardName("Level");
                    break;
                case SortType.battle_wins:
                    recordName.text = Localization.Localization.GetLeaderboardName("Wins");
                    break;
                case SortType.places_captured:
                    recordName.text = Localization.Localization.GetLeaderboardName("Captures");
                    break;
                case SortType.stashes_clean_out:
                     recordName.text = Localization.Localization.GetLeaderboardName("Caches");
                    break;
                case SortType.arena_battles:
                    recordName.text = Localization.Localization.GetCommon("total");
                    break;
                case SortType.arena_battle_wins:
                    recordName.text = Localization.Localization.GetLeaderboardName("Wins");
                    break;
                default:
                    recordName.text = Localization.Localization.GetLeaderboardName("Level");
                    break;
            }
        }

        /// <summary>
        /// The icon is enabled even when GetIcon returns null for an unknown fraction.
        /// </summary>
        void SetInfoLine(PlayerLine line, PositionInfo info)
        {
            line.place.text = info.pos.ToString();
            line.name.text = info.character.name;
            line.icon.enabled = true;
            line.icon.sprite = GetIcon(info.character.fraction);
            SetRecord(line.record, info);
       }

        /// <summary>
        /// Shows the statistic that matches the current sort, so the number displayed is the one
        /// the list was ordered by; unlisted values fall back to the character level.
        /// </summary>
        void SetRecord(Text textRecord, PositionInfo info)
        {
            switch(sortBy)
            {
                case SortType.level:
                    textRecord.text = info.character.level.ToString();
                    break;
                case SortType.battle_wins:
                    textRecord.text = info.wins.ToString();
                    break;
                case SortType.places_captured:
                    textRecord.text = info.capturePlaces.ToString();
                    break;
                case SortType.stashes_clean_out:
                    textRecord.text = info.stashes.ToString();
                    break;
                case SortType.arena_battles:
                    textRecord.text = info.arenaBattles.ToString();
                    break;
                case SortType.arena_battle_wins:
                    textRecord.text = info.arenaBattleWins.ToString();
                    break;
                default:
                    textRecord.text = info.character.level.ToString();
                    break;
            }
        }

        /// <summary>
        /// An unknown fraction string is logged and gives null.
        /// </summary>
        Sprite GetIcon(string fraction)
        {
            switch (fraction)
            {
                case "hunter":
                    return fractionIcon[0];
                case "witch":
                    return fractionIcon[1];
                case "vampire":
                    return fractionIcon[2];
                case "werewolf":
                    return fractionIcon[3];
                default:
                    Debug.Log("Unknown Fraction");
                    return null;
            }
        }
    }

}
