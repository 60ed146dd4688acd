/*
 * Wraps removing an equipped item by objectId. Unlike Equip, no slot is sent, so the item object
 * alone selects what comes off.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Inventory
{
    public class UnEquip : CommandApi
    {
        public class Params : BaseParams
        {
            public long objectId;
        }

        public class Reply : BaseReply
        {
        }

        public UnEquip(){}

        public UnEquip(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.un_equip"; }}
    }
}
