/*
 * Admin command for the /admin.add_item path. Its parameters name the target character, wrapped in
 * a Target struct, plus an item id and a count. Its Reply adds nothing to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class AddItem : CommandApi
    {
        public AddItem() { }
        public AddItem(BaseParams param) : base(param) { }
        public struct Target
        {
            public long characterId;
        }

        public class Params : BaseParams
        {
            public Target target;
            public string itemId;
            public int count;
        }

        public class Reply : BaseReply
        {
            
        }

        protected override string UrlPref { get { return "/admin.add_item"; } }
    }
}
