/*
 * Reads and writes labyrinth maps as text files under the project's Assets folder. Saving wraps
 * the rows from GetMapToString between start and end marker lines. Loading reads every line,
 * GetBlock extracts the lines between the markers, and ParseMapText turns each "id*angle" entry
 * back into a cell of a new LabyrinthMapData. ParseMapText can also be called directly on text
 * already in memory.
 */
using Assets.Labyrinth.Scripts.Labyrinth.Map;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Editor
{
    public class LabyrinthMapSaveLoad
    {
        private const string StartBlockMap = "/-StartMap-/";
        private const string EndBlockMap = "/-EndMap-/";

        public static void SaveLabyrinthMap(LabyrinthMapData data, string pathToAsset)
        {
            string steamData = data.GetMapToString();

            // Removes "Assets/" from the path (every occurrence) before joining it to dataPath.
            // For example, "Assets/Maps/a.txt" becomes dataPath combined with "Maps/a.txt".
            string filePathToAssets = System.IO.Path.Combine(UnityEngine.Application.dataPath, pathToAsset.Replace("Assets/", string.Empty));
            System.IO.File.WriteAllText(filePathToAssets, string.Empty);

            using (System.IO.StreamWriter sw = System.IO.File.CreateText(filePathToAssets))
            {
                sw.Write(StartBlockMap + "\n");
                sw.Write(steamData);
                // Each marker is written on its own line so that GetBlock can find it.
                sw.Write("\n" + EndBlockMap + "\n");
            }
        }

        /// <summary>
        /// The height is the number of block lines. The map is sized from the first row's entry
        /// count, so every later row must have the same number of entries. Returns null when the
        /// block is empty.
        /// </summary>
        public static LabyrinthMapData ParseMapText(string[] allLines)
        {
            var blockStrings = GetBlock(allLines, StartBlockMap, EndBlockMap);
            var hight = blockStrings.Length;
            var width = 0;
            LabyrinthMapData mapData = null;
            for (int i = 0; i < hight; i++)
            {
                var ceils = blockStrings[i].Split(',');
                width = ceils.Length;
                for (int j = 0; j < ceils.Length; j++)
                {
                    var ceilSplit = ceils[j].Split('*');
                    // Each entry must be two integers around '*', or int.Parse throws. For
                    // example, "4*90" gives id 4 (Chest) turned 90 degrees.
                    var idPattern = int.Parse(ceilSplit[0]);
                    var rotateAngle = int.Parse(ceilSplit[1]);

                    if (mapData==null)
                    {
                        mapData = new LabyrinthMapData();
                        mapData.Resize(width, hight);
                    }

                    var celllInMap = mapData.GetCell(j, i);
                    celllInMap.idPattern = idPattern;
                    celllInMap.rotateAngle = rotateAngle;
                }
            }

            return mapData;
        }


        public static LabyrinthMapData LoadLabyrinthMap(string pathToAsset)
        {
            string filePathToAssets = System.IO.Path.Combine(UnityEngine.Application.dataPath, pathToAsset.Replace("Assets/", string.Empty));

            var allLines= System.IO.File.ReadAllLines(filePathToAssets);
            return ParseMapText(allLines);
        }


        /// <summary>
        /// Collects the lines after each start marker up to the next end marker. Markers are
        /// matched with Contains, so a marker may sit inside a longer line. Lines from several
        /// blocks are joined into one array, and a block with no end marker runs to the end of the
        /// text.
        /// </summary>
        static string[] GetBlock(string[] allLines, string startBlock, string endBlock)
        {
            List<string> blockLines = new List<string>();
            for (var i = 0; i < allLines.Length; i++)
            {
                if (allLines[i].Contains(startBlock))
                {
                    for (var j = i + 1; j < allLines.Length; j++)
                    {
                        if (allLines[j].Contains(endBlock))
                        {
                            break;
                        }
                        blockLines.Add(allLines[j]);
                    }
                }
            }

            return blockLines.ToArray();
        }
    }
}
