/*
 * Sends the characterId of the character to select. The Reply is empty, IsNeedToken returns true,
 * and errorStrings holds one success text meaning "Character selected".
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.User
{
    /// <summary>
    /// Команда для выбора персонажа
    /// </summary>
    public class Select : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// A long id, matching the type used by Delete and GetCharacter.
            /// </summary>
            public long characterId;
        }

        public class Reply : BaseReply
        {
        }

        public Select(){}

        public Select(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.select_character"; }}

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new[]
            {
                "Персонаж Выбран",
            };
        }
    }
}
