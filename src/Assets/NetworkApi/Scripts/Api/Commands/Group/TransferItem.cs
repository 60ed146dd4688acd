/*
 * Wraps moving items to another character. characterId names the receiver, itemObjectId names the
 * item object, and count says how many units to send. It requires a token like the other group
 * commands and reports one success text.
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Group
{
    public class TransferItem : CommandApi
    {
        public class Params : BaseParams
        {
            public long characterId;
            public long itemObjectId;
            /// <summary>
            /// Passed through as given. This class does not limit the value.
            /// </summary>
            public int count;
        }

        public class Reply : BaseReply
        {
           
        }

        public TransferItem(){}

        public TransferItem(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.transfer_item"; }}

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
