/*
 * Wraps the request to enter the labyrinth chosen by id. The Reply adds nothing to BaseReply.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class LabyrinthEnter : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// A string, unlike the long chestId and monsterId used by the other labyrinth
            /// commands.
            /// </summary>
            public string id;
        }

        public class Reply : BaseReply
        {

        }

        public LabyrinthEnter() { }

        public LabyrinthEnter(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.labyrinth_enter"; } }
    }
}
