/*
 * Parameterless command calling /game.activate_tutorial; Params and Reply are both empty and add
 * no fields of their own to BaseParams and BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class ActivateTutorial : Scripts.CommandApi
    {
        public ActivateTutorial(){}
        public ActivateTutorial(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.activate_tutorial"; }
        }

        public class Params : BaseParams{
        }

        public class Reply : BaseReply{
        }
    }
}
