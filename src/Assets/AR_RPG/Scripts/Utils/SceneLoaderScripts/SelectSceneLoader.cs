using Assets.AR_RPG.Scripts.SceneDispatcher;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts
{
    /// <summary>
    /// Грузим другую сцену нава кнопа 
    /// </summary>
    [ExecuteInEditMode]
    public class SelectSceneLoader : MonoBehaviour
    {
        public string sceneName;
        /// <summary>
        /// Private and never changed in the shown code, so Load always gets false here.
        /// </summary>
        private bool dontUseLoadScene= false;
        [HideInInspector]
        public string[] scenes;
        public void OnLoadSceneAdditive()
        {
            // Additive loading keeps the current scenes, so memory grows with each call.
            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }
        /// <summary>
        /// Загрузить сцену что бы незабыть запустить камеру загрузки
        /// </summary>
        public void OnLoadScene()
        {
            LoadScene.Load(sceneName, dontUseLoadScene);
        }

        /// <summary>
        /// Загружаем сцену но при этом очищаем все иначе память достаточно быстро переполнится - (лучше переходить по сценам)
        /// Отладка это и понятно многое можно просто выключить
        /// </summary>
        public void OnLoadSceneClear()
        {
            // The saved scenes are cleared before a single-mode load, which unloads all other
            // scenes.
            DispatcherDontUploadScenes.Clear();
            SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// With ExecuteInEditMode, Start also runs in the editor, so the listener is added there as
        /// well.
        /// </summary>
        void Start()
        {
            Button button = GetComponent<Button>();
            if (button)
            {
                button.onClick.AddListener(Call);
            }
        }

        void Call()
        {
            OnLoadScene();
        }
        void Update()
        {
        }
    }
}
