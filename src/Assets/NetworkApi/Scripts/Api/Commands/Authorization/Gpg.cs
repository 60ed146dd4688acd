/*
 * Authorization command that sends a single auth code to /auth.gpg and gets a token back. Like the
 * other auth commands, it sends no token, forces HTTPS and sets a one-entry error string table.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Authorization
{
    public class Gpg : Scripts.CommandApi
    {
        public Gpg(){}
        public Gpg(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/auth.gpg"; }
        }

        /// <summary>
        /// False because the token is this call's result.
        /// </summary>
        public override bool IsNeedToken
        {
            get { return false; }
        }

        public override Protocol TypeProtocol
        {
            get { return Protocol.Https; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new string[]
            {
                "Пользователь авторизован",
            };
        }
        
        public class Params : BaseParams{
            public string authCode;
        }

        public class Reply : BaseReply{
            public string token;
        }
    }
}
