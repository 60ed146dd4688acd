/*
 * Sends a latitude and longitude, with a test flag, to /game.send_coord and gets back an integer
 * characterId. It overrides PriorityQueue to return Priority.Max and sets an empty error string
 * table.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class SendCoord : Scripts.CommandApi
    {
        public SendCoord(){}
        public SendCoord(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.send_coord"; }
        }

        public override Priority PriorityQueue
        {
            get { return Priority.Max; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new string[]
            {
            };
        }
        public class Params : BaseParams{
            public double lat;
            public double lon;
            public bool test;
        }

        public class Reply : BaseReply{
            public int characterId;
        }
    }
}
