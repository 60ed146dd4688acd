/*
 * Registration command that posts a login and password to /auth.reg and receives a token. It is
 * sent without a token over HTTPS and sets the same one-entry error string table as the other auth
 * commands, while the base error parsing is left unchanged.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Authorization
{
    public class Registration : Scripts.CommandApi
    {
        public Registration(){}
        public Registration(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/auth.reg"; }
        }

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
            public string login;
            public string password;
        }

        public class Reply : BaseReply{
            public string token;
        }
    }
}
