/*
 * Sends the chosen language as a string to the path returned by UrlPref. The Reply adds nothing.
 * Unlike the user commands, this class does not override IsNeedToken or MakeErrorsArray.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Localization
{
    /// <summary>
    /// Команда для отправки данных о смен языка
    /// </summary>
    public class SetLanguageCommand : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// Sent as given. This class enforces no format.
            /// </summary>
            public string language;
        }

        public class Reply : BaseReply
        {
        }

        public SetLanguageCommand(){}

        public SetLanguageCommand(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.set_language"; }}
    }
}
