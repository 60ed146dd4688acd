/*
 * Wraps the labyrinth exit request. Params and Reply add no fields, so only the class name and the
 * UrlPref path set it apart from the other commands.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class LabyrinthCommandExit : CommandApi
    {
        public class Params : BaseParams
        {

        }

        public class Reply : BaseReply
        {

        }

        public LabyrinthCommandExit() { }

        public LabyrinthCommandExit(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.labyrinth_command_exit"; } }
    }
}
