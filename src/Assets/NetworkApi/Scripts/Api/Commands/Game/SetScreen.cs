/*
 * Wraps the request that reports the current screen as a string. The Reply adds nothing.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class SetScreen : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// Sent as given. This class defines no set of allowed screen names.
            /// </summary>
            public string screen;
        }

        public class Reply : BaseReply
        {
        }

        public SetScreen(){}

        public SetScreen(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.set_screen"; }}
    }
}
