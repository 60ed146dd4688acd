/*
 * Drives the startup download of images. It first makes sure the game-information JSONs are
 * loaded, reusing them if they were already fetched, and then checks the client version. It pulls
 * every jpg, gif and png path out of those JSONs with a regex and queues each resulting URL with
 * FileLoader, which reports back through OnEndLoad. urlsLoad is the shared pending set: each
 * callback removes its URL and moves the progress bar between startLine and endLine, and when the
 * set is empty OnEndLoadResources fires. Too many failures, or a JSON download error, cancels all
 * queued tasks and shows a window whose OK button restarts the whole sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.StartScene;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.SaveLoadResources;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using Object = System.Object;

namespace Assets.AR_RPG.Scripts.PreloadResources
{
    public class PreloadResourcesController : MonoBehaviour, IChacheLoadDone
    {
        /// <summary>
        /// Counts failed file loads in the current pass. It is reset when a new batch of URLs is
        /// queued, and going above maxErrors aborts the pass.
        /// </summary>
        private int currentErrors = 0;

        public int maxErrors = 10;
        public LString textMaxErrorLoadL;

        /// <summary>
        /// Окно где отображется сообщение об ошибке и нажав ок повторная закгрузка
        /// </summary>
        public ModalQuestionWindow modalErrorWindow;

        /// <summary>
        /// Ссылка на проверку версии игры.
        /// </summary>
        public Assets.AR_RPG.Scripts.StartScene.CheckProtocolVersion checkClientVersion;

        /// <summary>
        /// Окно прогресса
        /// </summary>
        [HideInInspector]
        public ModalProgressWindow modalProgressWindow;

        /// <summary>
        /// Стартовое значение прогресса.
        /// </summary>
        [Range(0f, 1f)]
        public float startLine = 0f;

        /// <summary>
        /// Size of the URL set when the batch was queued; it is the divisor for progress and is set
        /// only when the batch has at least one URL.
        /// </summary>
        private int startCountLoadingUrls = 0;

        /// <summary>
        /// URl которые будут грузиться с сервера
        /// </summary>
        public HashSet<string> urlsLoad = new HashSet<string>();

        /// <summary>
        /// Загрузчик Josn инфоромации о ресурсах
        /// </summary>
        GameInformation.GameInformationDownloader gameInformationDownloader;

        /// <summary>
        /// Все ресурсы загрузились.
        /// </summary>
        bool isLoaded = false;

        /// <summary>
        /// Конечное значение прогресса
        /// </summary>
        [Range(0f, 1f)]
        public float endLine = 1f;

        [Serializable]
        public class EndLoadEvent : UnityEvent
        {
            public EndLoadEvent()
            {
            }
        }

        /// <summary>
        /// Событие о загрузки всех ресурсов.
        /// </summary>
        public EndLoadEvent OnEndLoadResources = null;

        private void Start()
        {
            StartLoad();
        }

        public void StartLoad()
        {
            isLoaded = false;
            UnityAnalytics.SendStringEvent(GlobalEventName.eStartGame);
            StartLoadInfoJsonsFromServer();
        }

        /// <summary>
        /// Загрузка значений с сервера
        /// </summary>
        private void StartLoadInfoJsonsFromServer()
        {
            modalProgressWindow = BaseLoader.Init().modalProgressWindow;
            modalProgressWindow.progressLine.SetProgress(this.startLine);
            modalProgressWindow.SetText(Localization.Localization.GetCommon("load_resources"));
            gameInformationDownloader = GameControllerScripts.GlobalGameController.instance.gameInformationDownloader;

            if (gameInformationDownloader.isLoadOk) // Уже загружали информацию.
            {
                OnFinishedDownlodJsons();
            }
            else
            {
                // Earlier subscriptions are removed first, so after a retry one finish event calls
                // the handler only once.
                gameInformationDownloader.OnFinishedDownlodJsons -= OnFinishedDownlodJsons;
                gameInformationDownloader.OnErrorLoadJsons -= OnErrorDownloadJsons;
                gameInformationDownloader.OnFinishedDownlodJsons += OnFinishedDownlodJsons;
                gameInformationDownloader.OnErrorLoadJsons += OnErrorDownloadJsons;
                gameInformationDownloader.StartLoadInfo();
            }
        }

        private void OnErrorDownloadJsons()
        {
            RemoveAllTasks();
            ShowWindowErrorTasks();
        }

        private void OnFinishedDownlodJsons()
        {
            // A failed version check hides the progress window and stops here, so no images are
            // queued and OnEndLoadResources does not fire for this attempt.
            if (!checkClientVersion.CheckVersion())
            {
                modalProgressWindow.Hide();
                return;
            }

            UnityAnalytics.SendStringEvent("start_download_resources");
            StartParseImages();
            StartLoadUrls();
        }

        private void StartParseImages()
        {
            // A fresh set for each pass; because it is a HashSet, a path that appears in several
            // JSONs is queued once.
            urlsLoad = new HashSet<string>();
            foreach (var jsonProcessingContext in gameInformationDownloader.jsonProcessingContexts)
            {
                // Matches a run of slashes, dots, '|', word characters, whitespace or hyphens that
                // ends in jpg, gif or png, e.g. "img/items/sword 1.png" inside a JSON string; the
                // whole match (group 0) is taken as the relative path.
                string regPattern = "([/|.|\\w|\\s|\\-])*(?:jpg|gif|png)";

                foreach (Match match in Regex.Matches(jsonProcessingContext.loadedJson, regPattern))
                {
                    string imagePath = match.Groups[0].Value;
                    string urlImage = GlobalApiValues.GetUrlWithRootServer(imagePath);
                    urlsLoad.Add(urlImage);
                    // Contexts flagged preloadHalfImages also queue the small variant of each
                    // image, so one path can add two URLs.
                    if (jsonProcessingContext.preloadHalfImages)
                    {
                        urlImage = GlobalApiValues.CreateUrlSmallImage(imagePath);
                        urlsLoad.Add(urlImage);
                    }
                }
            }
        }

        /// <summary>
        /// Старт загрузки URl
        /// </summary>
        private void StartLoadUrls()
        {
            // With no URLs the completion event fires at once, so an empty image list finishes
            // loading.
            if (urlsLoad.Count > 0)
            {
                currentErrors = 0;
                startCountLoadingUrls = urlsLoad.Count;
                this.modalProgressWindow.progressLine.SetProgress(this.startLine);

                // Iterates over a copy so that removals made by OnEndLoad while tasks are being
                // queued cannot disturb this loop.
                string[] urls = urlsLoad.ToArray();

                foreach (var url in urls)
                {
                    FileLoader.instance.AddLoadFile(url, this);
                }
            }
            else
            {
                isLoaded = true;
                IsLoadOk();
            }
        }

        void IsLoadOk()
        {
            UnityAnalytics.SendStringEvent("end_download_resources");
            if (OnEndLoadResources != null) OnEndLoadResources.Invoke();
        }


        /// <summary>
        /// Callback from FileLoader for each queued URL. The URL is removed before the isLoaded
        /// check, so a callback arriving after completion still clears its entry but changes
        /// nothing else.
        /// </summary>
        public void OnEndLoad(bool isLoadOk, byte[] loadBytes, string fullUrl)
        {
            urlsLoad.Remove(fullUrl);
            if (isLoaded) return;

            if (isLoadOk)
            {
                // The fraction done, 1 - remaining/total, is mapped onto [startLine, endLine]. For
                // example, with startLine 0.2, endLine 1 and 4 of 10 URLs left, the progress is
                // 0.2 + 0.6 * 0.8 = 0.68.
                float currentProgress = startLine + (1f - (float) urlsLoad.Count / startCountLoadingUrls) *
                                        (endLine - startLine);

                this.modalProgressWindow.progressLine.SetProgress(currentProgress);
            }
            else
            {
                // A failure does not advance the bar, but its URL was still removed from the
                // pending set above.
                currentErrors++;
            }

            // Completion fires once no URL is pending; failed files count as finished too.
            if (urlsLoad.Count == 0)
            {
                isLoaded = true;
                IsLoadOk();
            }

            // Takes more than maxErrors failures to trigger, e.g. 11 with the default of 10.
            if (currentErrors > maxErrors) // Произошло много ошибок
            {
                RemoveAllTasks();
                ShowWindowErrorTasks();
            }
        }

        /// <summary>
        /// Показать окно ошибки
        /// </summary>
        private void ShowWindowErrorTasks()
        {
            // OK hides the window and restarts from the JSON step, which goes straight to image
            // parsing when the downloader already reports isLoadOk.
            Action OnClickBtnAccept = () =>
            {
                modalErrorWindow.Hide();
                StartLoadInfoJsonsFromServer();
            };

            modalErrorWindow.ShowMessageWindow(textMaxErrorLoadL, OnClickBtnAccept);
        }

        /// <summary>
        /// Cancels every still-pending URL with FileLoader and empties the set, so the next pass
        /// starts with nothing pending.
        /// </summary>
        private void RemoveAllTasks()
        {
            foreach (var url in urlsLoad)
            {
                FileLoader.instance.RemoveTask(url, this);
            }

            urlsLoad.Clear();
        }
    }
}
