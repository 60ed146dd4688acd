/*
 * Plain data for an item and its components, each with a count that defaults to 1; ToString
 * returns the item name.
 */
namespace Assets.AR_RPG.Scripts.UserData
{
    public class ReceiptItem
    {
        public class ComponentReceipt
        {
            public string item;
            public bool baseFractionItem = false;
            public int count = 1;
        }

        public string item;
        public ComponentReceipt[] components;

        public override string ToString()
        {
            return item;
        }
    }
}
