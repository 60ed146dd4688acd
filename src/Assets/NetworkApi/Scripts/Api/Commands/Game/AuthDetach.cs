/*
 * Detaches an authorization method, identified by a numeric authId, through /auth.detach. Unlike
 * AuthAttach, it keeps the base protocol, and its Reply adds no fields.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class AuthDetach : Scripts.CommandApi
    {
        public AuthDetach(){}
        public AuthDetach(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/auth.detach"; }
        }

        public class Params : BaseParams
        {
            public long authId;
        }

        public class Reply : BaseReply
        {
        }
    }
}
