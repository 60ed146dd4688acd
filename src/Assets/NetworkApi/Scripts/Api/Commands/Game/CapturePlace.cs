/*
 * Captures a place object through /game.capture_place by sending its objectId, plus an optional
 * keeperObjectId, and gets back an empty Reply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class CapturePlace : Scripts.CommandApi
    {
        public CapturePlace(){}
        public CapturePlace(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.capture_place"; }
        }

        public class Params : BaseParams{
            public long objectId;
            /// <summary>
            /// Nullable, so callers may leave it unset, unlike the required objectId.
            /// </summary>
            [SkipeIfEmptyField] public long? keeperObjectId;
        }

        public class Reply : BaseReply{
        }
    }
}
