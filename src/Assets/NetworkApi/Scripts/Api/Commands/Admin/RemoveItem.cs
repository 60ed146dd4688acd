/*
 * Admin command that removes a count of an item, addressed by objectId, through
 * /admin.remove_item; Params holds those two values and the empty Reply adds nothing to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class RemoveItem : Scripts.CommandApi
    {
        
        public RemoveItem(){}

        public RemoveItem(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/admin.remove_item"; }
        }
        
        public class Params : BaseParams{
            public long objectId;
            public int count;
        }

        public class Reply : BaseReply{
        }
    }
}
