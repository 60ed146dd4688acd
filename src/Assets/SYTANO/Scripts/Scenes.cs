/*
 * Names of the game's scenes as string constants, so code that loads or looks up scenes by name
 * shares one spelling of each.
 */
namespace Assets.AR_RPG.Scripts
{
    public class Scenes
    {
        public const string Ar = "ArScene";

        public const string Map3d = "Map3dScene";
        
        public const string LoadScene = "LoadScene";

        public const string Chat = "Chat";

        public const string Arena = "Arena";
        
        public const string Group = "Group";
        
        public const string Inventory = "Inventory";
        public const string Achiviements = "Achiviements";
        public const string SelectKeepers = "SelectKeepers";
        public const string Authorization = "Authorization";
        public const string Labyrinth = "Labyrinth";
        public const string LabyrinthsList = "LabyrinthsList";
        
    }
}
