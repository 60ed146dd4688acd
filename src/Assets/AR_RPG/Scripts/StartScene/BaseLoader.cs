/*
 * Keeps a single loading screen alive across scene loads. The instance property and Init spawn the
 * "Objects/Loading" prefab from Resources when no instance exists. The prefab's own Awake
 * registers the instance, marks it DontDestroyOnLoad and zeroes the progress bar. Any later copy
 * destroys itself. Once a scene with a build index above 1 is active, the loader unsubscribes and
 * destroys itself, so the next access spawns a fresh one.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class BaseLoader : MonoBehaviour
    {
        public ModalProgressWindow modalProgressWindow;
        /// <summary>
        /// Set only in Awake; the static property and Init read it.
        /// </summary>
        private static BaseLoader _instance;

        public static BaseLoader instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Init();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Spawns the Loading prefab; its Awake sets _instance. Throws if the prefab is
        /// missing.
        /// </summary>
        public static BaseLoader Init()
        {
            if (_instance == null)
            {
                // Instantiate runs Awake at once for an active prefab, so _instance is already set
                // when the next line returns it.
                Instantiate(Resources.Load<Transform>("Objects/Loading"));
            }
            return _instance;
        }

        void Awake()
        {
            if (_instance != null)
            {
                // DestroyImmediate removes the duplicate in the same frame, so two loaders never
                // exist at once.
                DestroyImmediate(gameObject);
                return;
            }
            
            SceneManager.sceneLoaded+= SceneManagerOnSceneLoaded;
            
            _instance = this;
            DontDestroyOnLoad(gameObject);
            modalProgressWindow.progressLine.SetProgress(0);
        }

        
        public void SetProgress(float progress)
        {
            modalProgressWindow.progressLine.SetProgress(progress);   
        }

        public void SetTextHeader(string text)
        {
            modalProgressWindow.SetText(text);
        }
        
        void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode loadSceneMode) //For Unity 5.4 and up
        {
            Debug.Log("OnLevelWasLoaded");
            // Build indices 0 and 1 keep the loader; for example, loading the scene at index 2
            // removes it.
            if (SceneManager.GetActiveScene().buildIndex > 1)
            {
                // Unsubscribe before destroying, since the static sceneLoaded event would
                // otherwise keep calling into a destroyed object.
                SceneManager.sceneLoaded-= SceneManagerOnSceneLoaded;
                Destroy(gameObject);
            }
        }
    }
}
