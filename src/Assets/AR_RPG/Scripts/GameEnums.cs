/*
 * Character sex and fraction enums; Fraction also keys the fraction data parsed from the server.
 */
namespace Assets.AR_RPG.Scripts
{   
    public class GameEnums
    {
        public enum Sex
        {
            female,
            male
        }

        public enum Fraction
        {
            hunter,
            witch,
            werewolf,
            vampire,
            undead
        }
    }
}
