/*
 * Requests info about the current user and takes no parameters. The Reply derives from SelfInfo,
 * so the response fields come from that class. IsNeedToken returns true, and errorStrings holds
 * one success text meaning "User authorized".
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.User
{
    /// <summary>
    /// Команда для получения информации о трекущем пользователе
    /// </summary>
    public class GetSelf : CommandApi
    {
        public class Params : BaseParams
        {
        }

        /// <summary>
        /// Adds no members of its own.
        /// </summary>
        public class Reply : SelfInfo
        {
           
        }

        public GetSelf(){}

        public GetSelf(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.get_self_info"; }}

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new []
            {
                "Пользователь авторизован",
            };
        }
    }
}
