// The host's part, the Unity Editor: stands in for the editor window that runs the labyrinth map editor's script.
// It fills a map from the command line (an argument a row, from y = 0; cells "id*angle" joined by commas: -1 empty,
// 1 wall, 2 the start, 3 a monster, 4 a chest, 5 the gate), saves it as the editor does (LabyrinthMapSaveLoad),
// prints the saved text, loads it back, builds it with LabyrinthConstructor and lists the objects built.
using System;
using System.IO;
using Assets.Labyrinth.Scripts.Labyrinth.Map;
using Assets.Labyrinth.Scripts.Labyrinth.MapScene;
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using Assets.Scripts.Editor;
using UnityEngine;

namespace MapEditor
{
    public static class Program
    {
        const string MapAsset = "Assets/Maps/EditorMap.txt";

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: dotnet run --project stubs/MapEditor -- \"1*0,2*0,-1*0\" \"-1*0,4*90,3*180\"");
                return 1;
            }
            // Application.dataPath is the run's data folder's Data/ (GAME_DATA_PATH); without one, a new temp folder.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_PATH")))
                Application.SetPersistentDataPath(Directory.CreateTempSubdirectory("map-editor-").FullName);
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Maps"));

            // The editor's grid: a row per argument, as wide as the first.
            var map = new LabyrinthMapData();
            map.Resize(args[0].Split(',').Length, args.Length);
            for (var y = 0; y < map.hight; y++)
            {
                var cells = args[y].Split(',');
                for (var x = 0; x < map.width; x++)
                {
                    var parts = cells[x].Split('*');
                    map.GetCell(x, y).idPattern = int.Parse(parts[0]);
                    map.GetCell(x, y).rotateAngle = int.Parse(parts[1]);
                }
            }

            LabyrinthMapSaveLoad.SaveLabyrinthMap(map, MapAsset);
            var file = Path.Combine(Application.dataPath, "Maps", Path.GetFileName(MapAsset));
            Console.WriteLine("saved " + file + ":");
            Console.Write(File.ReadAllText(file));

            var loaded = LabyrinthMapSaveLoad.LoadLabyrinthMap(MapAsset);
            var constructor = new GameObject("LabyrinthMapEditor").AddComponent<LabyrinthConstructor>();
            constructor.labyrinthObjectsAsset = Player.Boot.LabyrinthObjects(true);
            constructor.rootMap = new GameObject("Map").transform;
            constructor.CreateMap(loaded);

            Console.WriteLine("built " + constructor.rootMap.childCount + " objects:");
            foreach (Transform built in constructor.rootMap)
            {
                var p = built.localPosition;
                var turn = Mathf.RoundToInt(built.localEulerAngles.y) % 360;
                Console.WriteLine("  (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.z) + ") turn " + turn + " " + built.GetComponent<LabyrinthObject>().typeObject);
            }
            return 0;
        }
    }
}
