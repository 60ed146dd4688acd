/*
 * Admin command whose parameters are a character id and an integer value, sent to the
 * /admin.add_exp path. Its Reply adds nothing to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class AddExp: CommandApi
    {
        public AddExp() { }
        public AddExp(BaseParams param) : base(param) { }

        public class Params : BaseParams
        {
            public long characterId;
            public int value;
        }

        public class Reply : BaseReply
        {
           
        }

        protected override string UrlPref { get { return "/admin.add_exp"; } }
    }
}
