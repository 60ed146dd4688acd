/*
 * Clears out a target object through /game.clean_out and gets back an array of ItemThing entries
 * and an integer gold amount. It overrides MakeErrorsArray with an empty error string table.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class CleanOut : Scripts.CommandApi
    {
        public CleanOut(){}
        public CleanOut(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.clean_out"; }
        }

        protected override void MakeErrorsArray()
        {
            errorStrings = new string[]
            {
            };
        }

        public class Params : BaseParams{
            public long objectId;
        }

        public class Reply : BaseReply{
            public ItemThing[] items;
            public int gold;
        }
    }
}
