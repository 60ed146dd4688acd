/*
 * One map cell: its grid coordinates, a pattern id (-1 means empty, and cells with an id below 0
 * are skipped when building) and a rotation angle in degrees.
 */
namespace Assets.Labyrinth.Scripts.Labyrinth.Map
{
    public class LabyrinthMapGridCell
    {
        public int idPattern = -1;
        public int rotateAngle = 0;
        public int x, y;

        public bool isEnable = true;

        /// <summary>
        /// Copies position, pattern and rotation.
        /// </summary>
        public void Set(LabyrinthMapGridCell cubeInMap)
        {
            x = cubeInMap.x;
            y = cubeInMap.y;
            rotateAngle = cubeInMap.rotateAngle;
            idPattern = cubeInMap.idPattern;
        }
    }
}
