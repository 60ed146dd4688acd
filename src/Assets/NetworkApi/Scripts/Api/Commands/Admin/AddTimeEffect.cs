/*
 * Admin command for the /admin.add_timed_effect path. Its parameters give the target character, a
 * stat name and value both carried as strings, and an integer duration. The Reply adds no fields
 * to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class AddTimeEffect : CommandApi
    {
        public AddTimeEffect() { }
        public AddTimeEffect(BaseParams param) : base(param) { }

        public struct Target
        {
            public long characterId;
        }

        public struct StatValue
        {
            public string stat;
            public string value;
        }

        public class Params : BaseParams
        {
            public Target target;
            public StatValue statValue;
            public int duration;
        }

        public class Reply : BaseReply
        {
         
        }

        protected override string UrlPref { get { return "/admin.add_timed_effect"; } }
    }


}
