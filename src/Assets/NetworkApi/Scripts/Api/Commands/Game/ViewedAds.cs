/*
 * Reports a viewed ad by placementId to /game.viewed_ads. The Reply returns items as
 * ServerTypes.ItemInfo, reached through the static using, plus an integer gold amount.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class ViewedAds : Scripts.CommandApi
    {
        public ViewedAds(){}
        public ViewedAds(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.viewed_ads"; }
        }

        public class Params : BaseParams{
            public string placementId;
        }

        public class Reply : BaseReply{
            public ItemInfo[] items;
            public int gold;
        }
    }
}
