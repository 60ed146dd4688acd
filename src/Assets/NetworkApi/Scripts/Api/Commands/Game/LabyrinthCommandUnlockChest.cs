/*
 * Wraps the request that unlocks a labyrinth chest, identified by chestId. The Reply carries
 * nothing beyond BaseReply. chestId has the same long type that LabyrinthCommandOpenChest.Params
 * uses.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class LabyrinthCommandUnlockChest : CommandApi
    {
        public class Params : BaseParams
        {
            public long chestId;
        }

        public class Reply : BaseReply
        {
        }

        public LabyrinthCommandUnlockChest() { }

        public LabyrinthCommandUnlockChest(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.labyrinth_command_unlock_chest"; } }
    }
}
