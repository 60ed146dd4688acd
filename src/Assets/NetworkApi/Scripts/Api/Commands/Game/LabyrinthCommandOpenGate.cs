/*
 * Wraps the labyrinth gate-opening request. It sends no fields beyond BaseParams and returns loot
 * in the same shape as opening a chest.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class LabyrinthCommandOpenGate : CommandApi
    {
        public class Params : BaseParams
        {

        }

        public class Reply : BaseReply
        {
            /// <summary>
            /// Borrows ItemSnap from LabyrinthCommandOpenChest, so both replies share one
            /// item-and-count layout.
            /// </summary>
            public LabyrinthCommandOpenChest.ItemSnap[] items;
            public int? gold;
        }

        public LabyrinthCommandOpenGate() { }

        public LabyrinthCommandOpenGate(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.labyrinth_command_open_gate"; } }
    }
}
