/*
 * Sends a characterId together with a new avatarUrl. The Reply is empty. IsNeedToken returns true,
 * and errorStrings holds one success text meaning "User information updated".
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.User
{
    /// <summary>
    /// Команда для обновления информации персонажа
    /// </summary>
    public class UpdateUserInfo : CommandApi
    {
        public class Params : BaseParams
        {
            public long characterId;
            /// <summary>
            /// The only editable field here. Create sends a field of the same name when the
            /// character is made.
            /// </summary>
            public string avatarUrl;
        }

        public class Reply : BaseReply
        {
        }

        public UpdateUserInfo(){}

        public UpdateUserInfo(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.update_character"; }}

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new[]
            {
                "Информация пользователя обновлена",
            };
        }
    }
}
