/*
 * Sends the new character's name, fraction, avatar URL, sex and slot, and returns the created
 * characterId. IsNeedToken returns true, and errorStrings holds one success text meaning
 * "Character created".
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.User
{
    /// <summary>
    /// Команда для создания персонажа
    /// </summary>
    public class Create : CommandApi
    {
        public class Params : BaseParams
        {
            public string name;
            public string fraction;
            public string avatarUrl;
            public string sex;
            /// <summary>
            /// An int slot number, passed through unchanged.
            /// </summary>
            public int slot;
        }

        public class Reply : BaseReply
        {
            /// <summary>
            /// An int, which converts implicitly to the long characterId taken by Delete, Select
            /// and GetCharacter.
            /// </summary>
            public int characterId;
        }

        public Create(){}

        public Create(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.create_character"; }}

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new[]
            {
                "Персонаж создан",
            };
        }
    }
}
