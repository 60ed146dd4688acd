/*
 * Admin command for the /admin.clear_char_inventory path that takes only a character id. Its Reply
 * adds no fields to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class ClearCharInventory : CommandApi
    {
        public ClearCharInventory() { }
        public ClearCharInventory(BaseParams param) : base(param) { }

        public class Params : BaseParams
        {
            public long characterId;
        }

        public class Reply : BaseReply
        {
           
        }

        protected override string UrlPref { get { return "/admin.clear_char_inventory"; } }
    }


}
