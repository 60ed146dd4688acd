/*
 * Wraps the request to leave a group. It sends no parameters, overrides IsNeedToken to return
 * true, and fills errorStrings with a single entry.
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class GroupLeave : CommandApi
    {
        public class Params : BaseParams
        {
           
        }

        public class Reply : BaseReply
        {
           
        }

        public GroupLeave(){}

        public GroupLeave(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.group_leave"; }}

        /// <summary>
        /// Returns true. The labyrinth, inventory and shop commands do not override this and keep
        /// the inherited value.
        /// </summary>
        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            // The only entry means "Done", which is a success text even though the field is called
            // errorStrings.
            errorStrings = new[]
            {
                "Выполнено",
            };
        }
    }
}
