/*
 * Sends a single boolean complete flag to /game.update_tutorial; the Reply adds no fields beyond
 * BaseReply, so only the base result comes back.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class UpdateTutorial : Scripts.CommandApi
    {
        public UpdateTutorial(){}
        public UpdateTutorial(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.update_tutorial"; }
        }

        public class Params : BaseParams{
            public bool complete;
        }

        public class Reply : BaseReply{
        }
    }
}
