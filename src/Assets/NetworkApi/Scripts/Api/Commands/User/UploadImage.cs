/*
 * Sends image content in the string field bytes and returns imageUrl. It overrides
 * TimeoutDisconnect to 30f, returns true from IsNeedToken, and holds one success text meaning
 * "Image uploaded".
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.User
{
    public class UploadImage : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// The image content is carried as a string, not a byte array.
            /// </summary>
            public string bytes;
        }

        public class Reply : BaseReply
        {
            public string imageUrl;
        }

        public UploadImage() { }

        public UploadImage(BaseParams param) : base(param)
        {
        }

        /// <summary>
        /// The only command shown that overrides this value. All the others keep the inherited one.
        /// </summary>
        public override float TimeoutDisconnect
        {
            get
            {
                return 30f;
            }
        }

        protected override string UrlPref { get { return "/game.upload_image"; } }

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new[]
            {
                "Изображение загружено",
            };
        }
    }
}
