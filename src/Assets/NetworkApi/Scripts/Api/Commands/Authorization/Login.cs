/*
 * Login command that posts a login and password over HTTPS without a token and reads a token back.
 * It replaces the base JSON error parsing with one that copies an error object's code and message
 * into the reply and treats code 102 as success.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
using LitJson;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api.Commands.Authorization
{
    public class Login : Scripts.CommandApi
    {
        public Login(){}
        public Login(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/auth.login"; }
        }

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

        /// <summary>
        /// Returns true whenever the response has an error key, including after code 102 is
        /// cleared. Returns false when there is none, or when a step inside the try throws, which
        /// is logged as a warning. Parsing happens before the try, so malformed JSON is not caught
        /// here.
        /// </summary>
        public override bool ErrorParserJsonRps<T>(string jsonString, ref T reply)
        {
            var replyCurrent = reply as Reply;
            var json = JsonMapper.ToObject(jsonString);
            try
            {
                if (json.Keys.Contains("error"))
                {
                    var error = json["error"];
                    int errorCode = (int)error["code"].GetNatural();
                    string message = error["message"].GetString();
                    reply.message = message;
                    reply.error = errorCode;
                    if (errorCode == 102)
                    {
                        replyCurrent.error = 0;
                        replyCurrent.token = "random";
                    }
                    return true;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(e.Message);
            }
            return false;
        }
        
        public class Params : BaseParams{
            public string login;
            public string password;
        }

        public class Reply : BaseReply{
            public string token;
        }
    }
}
