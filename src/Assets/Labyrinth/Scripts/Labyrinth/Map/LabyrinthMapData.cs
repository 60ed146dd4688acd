/*
 * Stores a labyrinth grid as a flat, row-major list of cells that is width*hight long and read at
 * index width*y+x. GetMapToString turns it into text: each row becomes comma-separated "id*angle"
 * entries, and rows are joined by newlines. Resize and Move both rebuild the list through
 * RemakeMap. RemakeMap makes fresh empty cells, then copies over every old cell whose shifted
 * coordinates still fall inside the grid.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Labyrinth.Scripts.Labyrinth.Map
{
    
    public class LabyrinthMapData
    {
        public int hight;
        public int width;

        public List<LabyrinthMapGridCell> cellsList= new List<LabyrinthMapGridCell>();

        /// <summary>
        /// For example, a 2×1 map with cells (-1, 0) and (3, 90) gives "-1*0,3*90".
        /// </summary>
        public string GetMapToString()
        {
            var rowCells = new List<string>(this.width);
            var rows = new List<string>(this.hight);
            for (var y = 0; y < hight; y++)
            {
                rowCells.Clear();
                for (var x = 0; x < width; x++)
                {
                    var cell = GetCell(x, y);

                    var str = string.Format("{0}*{1}", cell.idPattern, cell.rotateAngle);
                    rowCells.Add(str);
                }
                rows.Add(string.Join(",", rowCells.ToArray()));
            }


            return string.Join("\n", rows.ToArray());
        }


        /// <summary>
        /// Rebuilds only when a dimension changes. Cells that still fit keep their pattern and
        /// rotation, cells outside the new size are dropped, and new cells start empty (-1, 0).
        /// </summary>
        public void Resize(int currentMapWidth, int currentMapHight)
        {
            if (this.width != currentMapWidth ||
                this.hight != currentMapHight)
            {
                this.width = currentMapWidth;
                this.hight = currentMapHight;
                RemakeMap();
            }
        }
        /// <summary>
        /// Creates width*hight empty cells in row-major order, so each cell's list index matches
        /// the width*y+x used by GetCell.
        /// </summary>
        void RemakeMap(int offsetX = 0, int offsetY = 0)
        {
            var tempOffsetX = 0;
            var newArray = new List<LabyrinthMapGridCell>();

            for (var y = 0; y < hight; ++y)
            {
                for (var x = 0; x < width; ++x)
                {
                    var xf = x + tempOffsetX;

                    newArray.Add(new LabyrinthMapGridCell { x = xf, y = y });
                }
            }
            CopyToNewArray(newArray, offsetX, offsetY);
        }

        /// <summary>
        /// Each old cell is matched by its coordinates plus the offset, and a cell that would land
        /// outside the grid is dropped. The search is linear for every old cell, so the cost grows
        /// with the square of the cell count.
        /// </summary>
        void CopyToNewArray(List<LabyrinthMapGridCell> newArray, int offsetX, int offsetY)
        {
            foreach (var cubeInMap in cellsList)
            {
                var cellInNewArray = newArray.FirstOrDefault(x => x.x == cubeInMap.x + offsetX && x.y == cubeInMap.y + offsetY);
                if (cellInNewArray!=null)
                {
                    // Set overwrites x and y with the old coordinates, so the offset is added back
                    // afterwards. For example, Move(1,0) carries cell (2,3) to (3,3).
                    cellInNewArray.Set(cubeInMap);
                    cellInNewArray.x += offsetX;
                    cellInNewArray.y += offsetY;
                }
            }
            
            cellsList = newArray;
        }
        /// <summary>
        /// Shifts the contents within the same size. Content pushed past an edge is lost, and the
        /// cells it leaves behind become empty.
        /// </summary>
        public void Move(int offsetX, int offsetY)
        {
            RemakeMap(offsetX, offsetY);
        }

        /// <summary>
        /// For example, (2,1) in a 5-wide map is element 7. This relies on the list order produced
        /// by RemakeMap.
        /// </summary>
        public LabyrinthMapGridCell GetCell(int x, int y)
        {
            return this.cellsList[this.width * y + x];
        }

        /// <summary>
        /// Empties each cell's content but keeps the size, coordinates and isEnable.
        /// </summary>
        public void Clear()
        {
            foreach(var cell in this.cellsList)
            {
                cell.idPattern = -1;
                cell.rotateAngle = 0;
            }
        }
    }

}
