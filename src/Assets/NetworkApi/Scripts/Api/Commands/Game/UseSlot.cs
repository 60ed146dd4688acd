/*
 * Battle command that uses an integer slotId through /battle.use_slot. As with the other battle
 * commands, no battle id is sent, and the Reply is empty.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class UseSlot : Scripts.CommandApi
    {
        
        public UseSlot(){}

        public UseSlot(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/battle.use_slot"; }
        }

        public class Params : BaseParams{
            public int slotId;
        }

        public class Reply : BaseReply
        {
        }
    }
}
