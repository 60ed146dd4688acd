/*
 * One stat of a fraction: its order, stat key and value kept as text.
 */
namespace Assets.AR_RPG.Scripts.GameInformation
{
    public class StatsFraction
    {
        public int order;
        public string stat;
        public string value;
    }
}
