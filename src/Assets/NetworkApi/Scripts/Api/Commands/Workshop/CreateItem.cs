/*
 * Wraps the workshop request that creates the item named by itemId. The Reply returns an int field
 * called characterId.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Workshop
{
    public class CreateItem : CommandApi
    {
        public class Params : BaseParams
        {
            public string itemId;
        }

        public class Reply : BaseReply
        {
            /// <summary>
            /// An int, like Create.Reply.characterId.
            /// </summary>
            public int characterId;
        }

        public CreateItem(){}

        public CreateItem(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.create_item"; }}
    }
}
