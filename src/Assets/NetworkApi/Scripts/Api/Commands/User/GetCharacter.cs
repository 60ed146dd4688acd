/*
 * Requests a character's info by characterId. The Reply derives from CharInfo instead of BaseReply
 * directly, so the response fields come from CharInfo. IsNeedToken returns true, and errorStrings
 * holds one success text meaning "Character information received".
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.User
{
    /// <summary>
    /// Команда для получения информации о персонаже
    /// </summary>
    public class GetCharacter : CommandApi
    {
        public class Params : BaseParams
        {
            public long characterId;
        }

        /// <summary>
        /// Adds no members, so any change to CharInfo changes this reply.
        /// </summary>
        public class Reply : CharInfo
        {
            
        }

        public GetCharacter(){}

        public GetCharacter(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.get_character_info"; }}

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new []
            {
                "Инфорация о персонаже получена",
            };
        }
    }
}
