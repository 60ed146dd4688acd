/*
 * Wraps the labyrinth attack request. Params names the target monster by a long id, Reply adds
 * nothing to BaseReply, and UrlPref returns this command's path string.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class LabyrinthCommandAttack : CommandApi
    {
        public class Params : BaseParams
        {
            /// <summary>
            /// A 64-bit id, the same type as chestId in the chest commands.
            /// </summary>
            public long monsterId;
        }

        public class Reply : BaseReply
        {

        }

        public LabyrinthCommandAttack() { }

        public LabyrinthCommandAttack(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.labyrinth_command_attack"; } }
    }
}
