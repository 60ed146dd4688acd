/*
 * Attaches another authorization method through /auth.attach over HTTPS. AuthAttachParams names
 * the method in type and nests AuthLocalDeviceParams, which combines the fields that the login,
 * gpg, Game Center and local-device commands send separately.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class AuthAttach : Scripts.CommandApi
    {
        public AuthAttach(){}
        public AuthAttach(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/auth.attach"; }
        }

        public override Protocol TypeProtocol
        {
            get { return Protocol.Https; }
        }

        public class AuthLocalDeviceParams
        {
            public string login;
            public string password;
            public string authCode;
            public string publicKeyUrl;
            /// <summary>
            /// Nullable, unlike the long in GameCenter's Params, so it can stay unset when the
            /// attached method is not Game Center.
            /// </summary>
            public long? timestamp;
            public string signature;
            public string salt;
            public string playerId;
            public string bundleId;
            public string deviceId;
            public string md5hash;
            public string md5;
        }
        
        /// <summary>
        /// Named AuthAttachParams rather than Params, unlike most commands here.
        /// </summary>
        public class AuthAttachParams : BaseParams
        {
            public string type;
            public AuthLocalDeviceParams data;
        }
        
        
        public class Reply : BaseReply{
        }
    }
}
