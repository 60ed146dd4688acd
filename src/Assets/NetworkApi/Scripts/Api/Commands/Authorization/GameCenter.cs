/*
 * Authorization command that exchanges Game Center identity data for a token. It sends no token
 * itself, overrides the protocol to HTTPS and fills a one-entry error string table. Params holds
 * the identity and signature fields, and Reply returns the new token.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Authorization
{
    public class GameCenter : Scripts.CommandApi
    {
        public GameCenter(){}
        public GameCenter(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/auth.game_center"; }
        }

        /// <summary>
        /// Overridden to false because this call is what yields a token, so none may exist yet.
        /// </summary>
        public override bool IsNeedToken
        {
            get { return false; }
        }

        public override Protocol TypeProtocol
        {
            get { return Protocol.Https; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new string[]
            {
                "Пользователь авторизован",
            };
        }
        
        public class Params : BaseParams{
            public string publicKeyUrl;
            public long timestamp;
            public string signature;
            public string salt;
            public string playerId;
            public string bundleId;
        }

        public class Reply : BaseReply{
            public string token;
        }
    }
}
