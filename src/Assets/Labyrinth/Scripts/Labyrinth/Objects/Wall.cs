/*
 * A wall object that only reports its type as Wall and is never usable.
 */
namespace Assets.Labyrinth.Scripts.Labyrinth.Objects
{

    public class Wall : LabyrinthObject
    {
        public override LabyrinthObject.Type typeObject { get { return LabyrinthObject.Type.Wall; } }
    }
}
