/*
 * Requests an inventory by objectId through /game.get_char_inventory, with a token required and an
 * empty error string table; the Reply lists InventoryItem entries from DataFromApi. The file also
 * declares ItemThing, the string itemId and count pair that CleanOut and ContributeToPlace use.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.NetworkApi.Scripts.Api.Scripts;


namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class GetCharInventory : Scripts.CommandApi
    {
        public GetCharInventory(){}
        public GetCharInventory(BaseParams param) : base(param)
        {
        }

       
        protected override string UrlPref
        {
            get { return "/game.get_char_inventory"; }
        }

        public override bool IsNeedToken
        {
            get { return true; }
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

        public class Reply : BaseReply
        {
            public AR_RPG.Scripts.DataFromApi.InventoryItem[] items;
        }

        
    }
    
    
    public class ItemThing
    {
        public string itemId;
        public int count;
    }
}
