/*
 * Excludes a character from a group by characterId through /game.group_exclude, with a token
 * required and a one-entry error string table. No group id is sent, and the Reply adds no fields
 * to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class GroupExclude : Scripts.CommandApi
    {
        public GroupExclude(){}
        public GroupExclude(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.group_exclude"; }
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
            public long characterId;
        }

        public class Reply : BaseReply
        {
        }
    }
}
