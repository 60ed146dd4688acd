/*
 * Holds one compile-time boolean constant, isDebug, set to false.
 */
namespace Assets.Labyrinth.Scripts.Labyrinth
{
    public class LabyrinthDebug
    {
        public const bool isDebug = false;
    }
}
