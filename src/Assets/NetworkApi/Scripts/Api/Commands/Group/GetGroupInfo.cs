/*
 * Fetches one group by groupId through /game.get_group_info, with a token required and a one-entry
 * error string table. The Reply derives from GroupInfo, the same base CreateGroup's Reply uses, so
 * both yield the same group shape.
 */
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class GetGroupInfo : Scripts.CommandApi
    {
        public GetGroupInfo(){}
        public GetGroupInfo(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.get_group_info"; }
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
            public long groupId;
        }

        public class Reply : GroupInfo{
        }
    }
}
