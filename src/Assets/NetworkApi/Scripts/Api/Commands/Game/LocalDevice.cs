/*
 * Device-based authorization: sends a deviceId and md5hash to /auth.local_device over HTTPS
 * without a token, and the Reply returns a token with a numeric accountId. AuthAttach's nested
 * params carry the same two fields.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class LocalDevice : Scripts.CommandApi
    {
        public LocalDevice(){}
        public LocalDevice(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/auth.local_device"; }
        }

        public override bool IsNeedToken
        {
            get { return false; }
        }

        public override Protocol TypeProtocol
        {
            get { return Protocol.Https; }
        }


        public class Params : BaseParams{
            public string deviceId;
            public string md5hash;
        }


        public class Reply : BaseReply{
            public string token;
            public long accountId;
        }
    }
}
