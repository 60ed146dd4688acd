/*
 * Command that registers a push identifier through /game.set_push_id. Unlike the auth commands, it
 * explicitly requires a token; it keeps the base protocol and supplies a one-entry error string
 * table.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Authorization
{
    public class SetPushId : Scripts.CommandApi
    {
        public SetPushId(){}
        public SetPushId(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.set_push_id"; }
        }

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new string[]
            {
                "Выполнено",
            };
        }
        public class Params : BaseParams{
            public string pushId;
        }

        public class Reply : BaseReply{
        }
    }
}
