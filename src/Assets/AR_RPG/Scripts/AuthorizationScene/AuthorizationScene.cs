/*
 * Delays authorization until preloading finishes. Start subscribes to the preload controller's end
 * event, and when that event fires, the authorization controller's StartInit is called.
 */
using Assets.AR_RPG.Scripts.PreloadResources;
using Assets.AR_RPG.Scripts.UserData;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.AuthorizationScene
{
    public class AuthorizationScene : MonoBehaviour
    {
        public PreloadResourcesController preloadResourcesController;
        public AuthorizationController authorizationController;

        // Start is called before the first frame update
        private void Start()
        {
            preloadResourcesController.OnEndLoadResources.AddListener(OnEndLoadResources);
        }

        private void OnEndLoadResources()
        {
            authorizationController.StartInit();
        }
    }
}
