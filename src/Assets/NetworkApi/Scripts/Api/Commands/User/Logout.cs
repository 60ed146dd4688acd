/*
 * Wraps the logout request. Params and Reply are empty, IsNeedToken returns true, and errorStrings
 * holds one success text meaning "Logged out".
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.User
{
    /// <summary>
    /// Команда для логаута
    /// </summary>
    public class Logout : CommandApi
    {
        public class Params : BaseParams
        {
        }

        public class Reply : BaseReply
        {
        }

        public Logout(){}

        public Logout(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.logout"; }}

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new[]
            {
                "Выполнен логаут",
            };
        }
    }
}
