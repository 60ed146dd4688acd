// The host's part: the build's scene list and the builders of every scene and prefab the game
// loads, as Unity's player would hold them. Each area adds its builders in its own file.
using UnityEngine.SceneManagement;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>The scenes of the build, in build-index order (the game reads indexes 0 and 1).</summary>
        public static readonly string[] buildScenes =
        {
            "StartScene", "Authorization", "CharacterCreator", "LoadScene", "Map3dScene",
            "Inventory", "Shop", "Workshop",
            "Achiviements", "Leaderboard",
            "Chat", "Group", "Trade",
            "Arena", "ArenaGround", "ArenaColiseum", "ArenasList",
            "LabyrinthsList", "Labyrinth", "LabyrinthMap1",
            "ConnectToGame",
            "SelectKeepers",
        };

        /// <summary>Registers the scene list, the scenes and the Resources prefabs.</summary>
        public static void Register()
        {
            SceneManager.SetBuildList(buildScenes);
            RegisterLanguages();
            RegisterSettings();
            RegisterStart();
            RegisterAuthorization();
            RegisterGlobalGameController();
            RegisterCharacterCreator();
            RegisterMap();
            RegisterInventory(); RegisterShop(); RegisterWorkshop();
            RegisterMeta();
            RegisterSocial();
            RegisterArena();
            RegisterTutorial();
            RegisterLabyrinth();
            RegisterSelectKeepers();
        }
    }
}
