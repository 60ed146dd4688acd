/*
 * Wraps equipping the item object objectId into a numbered slot. The Reply is empty.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Inventory
{
    public class Equip : CommandApi
    {
        public class Params : BaseParams
        {
            public long objectId;
            /// <summary>
            /// An int slot number, passed through unchanged. Its range is not defined here.
            /// </summary>
            public int slot;
        }

        public class Reply : BaseReply
        {
        }

        public Equip(){}

        public Equip(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.equip"; }}
    }
}
