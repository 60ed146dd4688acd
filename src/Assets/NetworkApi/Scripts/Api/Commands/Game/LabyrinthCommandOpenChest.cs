/*
 * Wraps the request that opens a labyrinth chest by chestId. Reply returns the loot as ItemSnap
 * entries plus an optional gold amount. LabyrinthCommandOpenGate's Reply also uses ItemSnap, so
 * changing ItemSnap changes both replies.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class LabyrinthCommandOpenChest : CommandApi
    {
        public class Params : BaseParams
        {
            public long chestId;
        }
        
        /// <summary>
        /// Pairs an item id string with a count.
        /// </summary>
        public class ItemSnap
        {
            public string itemId;
            public int count;
        }
        
        public class Reply : BaseReply
        {
            public ItemSnap[] items;
            /// <summary>
            /// Nullable, so a reply without gold can be told apart from one with zero gold.
            /// </summary>
            public int? gold;
        }

        public LabyrinthCommandOpenChest() { }

        public LabyrinthCommandOpenChest(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.labyrinth_command_open_chest"; } }
    }
}
