/*
 * Creates a group through /game.create_group, with a token required and a one-entry error string
 * table. Its Params derives from CreationInfo and its Reply from GroupInfo, both in
 * AR_RPG.Scripts.Group, rather than directly from BaseParams and BaseReply.
 */
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class CreateGroup : Scripts.CommandApi
    {
        public CreateGroup(){}
        public CreateGroup(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.create_group"; }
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

        public class Params : CreationInfo{
        }

        public class Reply : GroupInfo{
        }
    }
}
