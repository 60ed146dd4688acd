/*
 * Wraps a request to join the group given by groupId. The Reply is empty, IsNeedToken returns
 * true, and errorStrings holds one success text meaning "Done".
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class GroupRequest : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// The same long group id that GroupRequestCancel takes to withdraw this request.
            /// </summary>
            public long groupId;
        }

        public class Reply : BaseReply
        {
           
        }

        public GroupRequest(){}

        public GroupRequest(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.group_request"; }}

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
