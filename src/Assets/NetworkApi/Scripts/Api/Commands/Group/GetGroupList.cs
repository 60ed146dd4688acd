/*
 * Fetches a page of groups through /game.get_group_list, with a token required and a one-entry
 * error string table. Params pages with integer page and size, unlike the offset and limit of
 * ArenaGetOffers, and the Reply derives from ListGroupInfo.
 */
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class GetGroupList : Scripts.CommandApi
    {
        public GetGroupList(){}
        public GetGroupList(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.get_group_list"; }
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
            public int page;
            public int size;
        }

        public class Reply : ListGroupInfo{
        }
    }
}
