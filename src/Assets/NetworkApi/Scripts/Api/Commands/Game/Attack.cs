/*
 * Attack command that posts the target's objectId to /game.attack; the Reply is empty, so the
 * outcome shows only through fields inherited from BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class Attack : Scripts.CommandApi
    {
        public Attack(){}
        public Attack(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.attack"; }
        }

        public class Params : BaseParams{
            public long objectId;
        }

        public class Reply : BaseReply{
        }
    }
}
