/*
 * Wraps editing a group's name, description and icon URL. Its Reply derives from SmallGroupInfo
 * instead of BaseReply, so the response is read as group info.
 */
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class UpdateGroup : CommandApi
    {
        public class Params : BaseParams
        {
            public string name;
            public string description;
            public string iconUrl;
        }

        /// <summary>
        /// Inherits every field from SmallGroupInfo and adds none.
        /// </summary>
        public class Reply : SmallGroupInfo
        {

        }

        public UpdateGroup(){}

        public UpdateGroup(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.update_group"; }}

        /// <summary>
        /// Returns true, like the other group commands.
        /// </summary>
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
