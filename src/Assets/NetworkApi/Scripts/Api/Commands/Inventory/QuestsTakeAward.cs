/*
 * Wraps claiming a quest's reward by questId. The Reply lists the awarded ItemInfo entries and a
 * gold amount.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;

namespace Assets.NetworkApi.Scripts.Api.Commands.Inventory
{
    public class QuestsTakeAward : CommandApi
    {
        public class Params : BaseParams
        {
            public long questId;
        }

        public class Reply : BaseReply
        {
            public ItemInfo[] items;
            /// <summary>
            /// A plain int, unlike the nullable gold in the labyrinth replies, so it cannot hold
            /// null and defaults to 0.
            /// </summary>
            public int gold;
        }

        public QuestsTakeAward(){}

        public QuestsTakeAward(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.quests_take_award"; }}
    }
}
