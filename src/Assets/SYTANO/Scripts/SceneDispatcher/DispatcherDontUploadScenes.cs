/*
 * Static registry of scenes that must stay loaded, keyed by scene name. Each entry pairs the Scene
 * with the DontUploadSceneController that registered it. Controllers add themselves in Awake, and
 * callers look up a scene's context by name to reach its controller. Entries stay until Clear is
 * called.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Assets.AR_RPG.Scripts.SceneDispatcher
{
    /// <summary>
    /// Класс диспетчер для участи объектов по сценам которые нельзя выгружать.
    /// </summary>
    public static class DispatcherDontUploadScenes
    {
        private static Dictionary<string, SceneContext> sceneDict = new Dictionary<string, SceneContext>();

        public static bool Add(Scene scene, DontUploadSceneController controller)
        {
            // The first registration for a name wins. Later ones return false and leave the
            // existing entry unchanged, so two scenes with the same name share one entry.
            if (!sceneDict.ContainsKey(scene.name))
            {
                SceneContext sceneContext = new SceneContext();
                sceneContext.dontUploadSceneController = controller;
                sceneContext.scene = scene;
                sceneContext.sceneName = scene.name;

                sceneDict.Add(scene.name, sceneContext);
                return true;
            }

            return false;
        }

        public static void Clear()
        {
            sceneDict.Clear();
        }

        public static bool IsContains(string name)
        {
            return sceneDict.ContainsKey(name);
        }

        public static SceneContext GetSceneContext(string name)
        {
            if (sceneDict.ContainsKey(name))
            {
                return sceneDict[name];
            }

            // Returns null rather than throwing when no scene with that name is registered.
            return null;
        }

        public class SceneContext
        {
            public Scene scene;
            public DontUploadSceneController dontUploadSceneController;
            public string sceneName;
        }
    }
}
