/*
 * Holds a stat name and value as two strings.
 */
namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class Stat
    {
        public string stat;

        public string value;

        public Stat(string stat, string value)
        {
            this.stat = stat;
            this.value = value;
        }

        public Stat()
        {
        }

        public override string ToString()
        {
            // Gives "stat: value", for example Stat("hp", "10") prints "hp: 10".
            return stat + ": " + value;
        }
    }
}
