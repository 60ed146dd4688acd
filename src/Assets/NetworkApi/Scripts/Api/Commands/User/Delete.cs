/*
 * Sends the characterId of the character to remove. The Reply is empty, IsNeedToken returns true,
 * and errorStrings holds one success text meaning "Character deleted".
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.User
{
    /// <summary>
    /// Команда для удаления персонажа
    /// </summary>
    public class Delete : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// A long id, the same type that Select and GetCharacter take.
            /// </summary>
            public long characterId;
        }

        public class Reply : BaseReply
        {
        }

        public Delete(){}

        public Delete(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.remove_character"; }}

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new[]
            {
                "Персонаж удален",
            };
        }
    }
}
