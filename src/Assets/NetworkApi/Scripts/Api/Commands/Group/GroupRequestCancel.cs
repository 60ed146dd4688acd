/*
 * Wraps the withdrawal of a pending group request. Apart from its class name and path string, it
 * matches GroupRequest field for field, including the true token flag and the one-entry success
 * text.
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class GroupRequestCancel : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// Should be the groupId that was sent with GroupRequest.
            /// </summary>
            public long groupId;
        }

        public class Reply : BaseReply
        {
           
        }

        public GroupRequestCancel(){}

        public GroupRequestCancel(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.group_request_cancel"; }}

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new[]
            {
                "Выполнено",
            };
        }
    }
}
