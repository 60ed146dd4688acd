// The host's part: the "Map3dScene" scene, where the login and the creator lead.
using UnityEngine.SceneManagement;

namespace Player
{
    public static partial class Boot
    {
        static void RegisterMap()
        {
            SceneManager.RegisterBuilder("Map3dScene", BuildMapScene);
        }

        static void BuildMapScene()
        {
            Ui.Root("Map3dScene");
            Ui.Activate();
        }
    }
}
