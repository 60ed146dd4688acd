namespace Assets.Labyrinth.Scripts.Labyrinth.Map
{
    /// <summary>
    /// One grid square. idPattern -1 means empty.
    /// </summary>
    public class LabyrinthMapGridCell
    {
        public int idPattern = -1;
        public int rotateAngle = 0;
        public int x, y;

        public bool isEnable = true;

        /// <summary>
        /// Copies position and pattern, but rotateAngle always becomes 0.
        /// </summary>
        public void Set(LabyrinthMapGridCell cubeInMap)
        {
            x = cubeInMap.x;
            y = cubeInMap.y;
            rotateAngle = 0;
            idPattern = cubeInMap.idPattern;
        }
    }
}
