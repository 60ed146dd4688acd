/*
 * Admin command that asks the server, through /admin.remove_timed_effect_by_stat, to remove a
 * timed effect chosen by stat name from the character named in the nested Target struct; the Reply
 * adds no fields.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class RemoveEffect : Scripts.CommandApi
    {
        public RemoveEffect(){}
        public RemoveEffect(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/admin.remove_timed_effect_by_stat"; }
        }
        
        public class Params : BaseParams{
            public Target target;
            public string stat;
        }

        public struct Target
        {
            public long characterId;
        }

        public class Reply : BaseReply{
        }
    }
}
