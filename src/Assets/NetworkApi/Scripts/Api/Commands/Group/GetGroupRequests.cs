/*
 * Fetches group requests through /game.get_group_requests with empty Params, a token requirement
 * and a one-entry error string table. Unlike the other group commands, its Reply derives from
 * BaseReply and carries an array of GroupInfo in groups.
 */
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class GetGroupRequests : Scripts.CommandApi
    {
        public GetGroupRequests(){}
        public GetGroupRequests(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.get_group_requests"; }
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
        }

        public class Reply : BaseReply
        {
             public GroupInfo[] groups;
        }
    }
}
