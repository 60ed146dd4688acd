/*
 * Creates a place through /game.create_place. Params holds a single GeoPosition, brought in from
 * ServerTypes by the static using, and the Reply adds no fields. Position is a nested pair of
 * double latitude and longitude values.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class CreatePlace : Scripts.CommandApi
    {
        public CreatePlace(){}
        public CreatePlace(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.create_place"; }
        }

        public class Position
        {
            public double lat;
            public double lon;
        }

        public class Params : BaseParams{
            public GeoPosition position;
        }

        public class Reply : BaseReply{
        }
    }
}
