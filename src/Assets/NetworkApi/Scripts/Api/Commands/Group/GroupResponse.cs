/*
 * Wraps a group's answer to a character's join request. characterId picks the applicant, and
 * accept chooses between accepting and declining. The token flag and success text match the other
 * group commands.
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class GroupResponse : CommandApi
    {
        public class Params : BaseParams
        {
            public long characterId;
            /// <summary>
            /// A bool field defaults to false, so a Params object that never sets it holds a
            /// decline.
            /// </summary>
            public bool accept;
        }

        public class Reply : BaseReply
        {
           
        }

        public GroupResponse(){}

        public GroupResponse(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.group_response"; }}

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
