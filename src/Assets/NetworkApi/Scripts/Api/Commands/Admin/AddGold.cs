/*
 * Admin command for the /admin.add_gold path, taking a character id and an integer value. Its
 * Reply has no fields beyond BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class AddGold: CommandApi
    {
        public AddGold() { }
        public AddGold(BaseParams param) : base(param) { }

        public class Params : BaseParams
        {
            public long characterId;
            public int value;
        }

        public class Reply : BaseReply
        {
            
        }

        protected override string UrlPref { get { return "/admin.add_gold"; } }
    }
}
