/*
 * Wraps the request for the labyrinth list. Params is empty, and the Reply returns an array of
 * LabyrinthGetListData entries.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class LabyrinthGetList : CommandApi
    {
        public class Params : BaseParams
        {

        }

        public class Reply : BaseReply
        {
            public LabyrinthGetListData[] items;
        }

        public LabyrinthGetList() { }

        public LabyrinthGetList(BaseParams param) : base(param)
        {
        }

        /// <summary>
        /// Follows the same "/game." prefix pattern as every other command path in this set.
        /// </summary>
        protected override string UrlPref { get { return "/game.labyrinth_get_list"; } }
    }
}
