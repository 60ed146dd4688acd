/*
 * Registers its scene with DispatcherDontUploadScenes on Awake and forwards enable and disable
 * notifications for that scene to an optional IUploadSceneAction.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.SceneDispatcher
{
    /// <summary>
    /// Контроллер для сцен которые нельзя выгружать.
    /// </summary>
    public class DontUploadSceneController : MonoBehaviour
    {
        public IUploadSceneAction sceneAction;
        public bool isSceneDontUpload = true;

        private void Awake()
        {
            // Clearing this flag in the inspector keeps the scene out of the registry.
            if (isSceneDontUpload)
                DispatcherDontUploadScenes.Add(gameObject.scene, this);
        }

        public void OnDisableScene()
        {
            // With no action assigned, enable and disable notifications do nothing.
            if (sceneAction != null)
            {
                sceneAction.OnDisableScene();
            }
        }

        public void OnEnableScene()
        {
            if (sceneAction != null)
            {
                sceneAction.OnEnableScene();
            }
        }
    }
}
