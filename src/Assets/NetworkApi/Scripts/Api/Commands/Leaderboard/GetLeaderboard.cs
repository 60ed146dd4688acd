/*
 * Wraps the leaderboard request. The order string is sent, and the Reply returns PositionInfo rows
 * plus a separate self entry. IsNeedToken returns true, and errorStrings holds one success text
 * meaning "Leaderboard received".
 */
using Assets.AR_RPG.Scripts.Leaderboard;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Leaderboard
{
    public class GetLeaderboard : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// A free-form string. This class defines no list of valid orders.
            /// </summary>
            public string order;
        }

        public class Reply : BaseReply
        {
            public PositionInfo[] rows;
            /// <summary>
            /// Kept apart from rows, so it is available even if the rows array does not contain it.
            /// </summary>
            public PositionInfo self;
        }

        public GetLeaderboard() { }

        public GetLeaderboard(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.get_leaderboard"; } }

        public override bool IsNeedToken
        {
            get { return true; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new []
            {
                "Лидерборд получен",
            };
        }
    }
}
