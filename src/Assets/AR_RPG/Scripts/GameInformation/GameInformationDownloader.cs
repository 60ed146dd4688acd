/*
 * Downloads the game's static data files one after another, parses each with its own LitJson-based
 * routine and stores the results in GameResources statics. StartLoadInfo shows the wait indicator
 * and starts LoadInfoFromServer, which builds the context list, fetches each URL through
 * DownloadJson and LoadJsonFromWeb, and hands the text to that context's parser. The first failed
 * download stops the run and raises OnErrorLoadJsons; if all succeed, isLoadOk becomes true and
 * OnFinishedDownlodJsons fires. Parsers catch and log their own errors, so bad content never
 * counts as a failed download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils.Extensions;
using LitJson;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.GameInformation
{
    /// <summary>
    /// Ad placement entry, stored in GameResources by placementId; duration stays a string as read.
    /// </summary>
    public class AdsPlacement
    {
        public string icon;
        public string placementId;
        public string duration;
        public Reward reward;

    }

    /// <summary>
    /// Mapped from the whole character file; the paper doll gives the item type of each slot.
    /// </summary>
    public class CharacterDetails
    {
        public Chr character;

        [Serializable]
        public class Chr
        {
            public PaperDoll paperDoll;

        }


        [Serializable]
        public class PaperDoll
        {
            public ThingTypes.Type[] slots;
        }
    }

    /// <summary>
    /// Mapped from the clientInfo object of its file: per-platform strings, a protocol number and
    /// per-platform store URLs.
    /// </summary>
    public class ClientInfo
    {
        public string ios;
        public string android;
        public int protocol;
        public string androidStoreUrl;
        public string iosStoreUrl;
    }
    public class DownloadFromWeb
    {
        public static IEnumerator LoadJsonFromWeb(string url, Action<string, bool> OnEndDownload)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json;charset=\"utf-8\"");
            headers.Add("Device-Id", GlobalApiValues.device_id);

            WWW www = new WWW(url);

            yield return www;
            string msg = www.error;
            string json = www.text;
            if (OnEndDownload != null)
                OnEndDownload(json, string.IsNullOrEmpty(msg));
        }
    }

    /// <summary>
    /// Entry of the fractions file, keyed in GameResources by its fraction value.
    /// </summary>
    public class FractionJsonInfo
    {
        public string baseItemId;
        public GameEnums.Fraction fraction;
        public StatsFraction[] stats;
    }

    public class GameInformationDownloader : MonoBehaviour
    {
        public ModalQuestionWindow modalQuestionWindow;
        public WaitIndicator waitIndicator;

        /// <summary>
        /// Raised once after every file was downloaded and handed to its parser.
        /// </summary>
        public event Action OnFinishedDownlodJsons;
        /// <summary>
        /// Raised on the first failed download; later files are not fetched.
        /// </summary>
        public event Action OnErrorLoadJsons;

        private const string pathToResourceJson = "ServerJsons/";
        /// <summary>
        /// Set while LoadInfoFromServer runs so a second StartLoadInfo call ends at once instead of
        /// starting a parallel download.
        /// </summary>
        private bool isDownloadingNow;

        /// <summary>
        /// Only ever set to true, after a complete run; a failed run leaves it as it was.
        /// </summary>
        public bool isLoadOk { get; private set; }

        /// <summary>
        /// Replaced with fresh contexts at the start of each run; after a run each successfully
        /// downloaded context keeps its raw text in loadedJson.
        /// </summary>
        public JsonProcessingContext[] jsonProcessingContexts { get; private set; }

        /// <summary>
        /// Builds eleven contexts, one per data file, each pairing its URL with the static parser
        /// that fills the matching GameResources member; files are fetched in this array order, and
        /// only the items context sets preloadHalfImages.
        /// </summary>
        public static JsonProcessingContext[] CreateJsonProcessingContexts()
        {
            return new[]
            {
                new JsonProcessingContext("https://game-data.example/resources/items.json", CreateThingsDetails, preloadHalfImages:true),
                new JsonProcessingContext("https://game-data.example/resources/character.json", CreateCharacterDetails),
                new JsonProcessingContext("https://game-data.example/resources/receipts.json", CreateReceiptsDetails),
                new JsonProcessingContext("https://game-data.example/resources/achievements.json", CreateAchievementsDetails),
                new JsonProcessingContext("https://game-data.example/resources/shopsets.json", CreateShopItemsDetails),

                new JsonProcessingContext("https://game-data.example/resources/images.json", CreateImagesDetails),
                new JsonProcessingContext("https://game-data.example/resources/adsPlacements.json", CreateAdsPlacementsDetails),
                new JsonProcessingContext("https://game-data.example/resources/inAppProducts.json", CreateInAppProductsDetails),
                new JsonProcessingContext("https://game-data.example/resources/placeCreation.json", CreatePlaceCreationDetails),
                new JsonProcessingContext("https://game-data.example/resources/fractions.json", CreatePlaceFractionsDetails),
                new JsonProcessingContext("https://game-data.example/resources/clientInfo.json", CreateClientInfoDetails),
            };
        }

        public void StartLoadInfo()
        {
            // Shown here, before LoadInfoFromServer checks for a running download; DownloadJson
            // and the end of the run hide it.
            if (waitIndicator != null)
                waitIndicator.Show();

            StartCoroutine(LoadInfoFromServer());
        }

        private IEnumerator LoadInfoFromServer()
        {
            // Returns without touching any state or events when a run is already in progress.
            if (isDownloadingNow)
                yield break;

            isDownloadingNow = true;

            // Fresh contexts each run, so loadedJson from an earlier run is dropped.
            jsonProcessingContexts = CreateJsonProcessingContexts();

            yield return new WaitForSeconds(0.1f);
            // Overwritten by each file's result, so after the callback it reflects only the file
            // just downloaded.
            bool isOkLoad = true;
            foreach (var jsonProcessingContext in jsonProcessingContexts)
            {
                // The callback writes to this element's loadedJson and runs its parser.
                var context = jsonProcessingContext;

                // Yielding the nested enumerator makes Unity wait for this file before starting
                // the next, so parsers run strictly in array order; for example the items parser
                // has finished before the character file is requested.
                yield return DownloadJson(jsonProcessingContext.jsonUrl,(isOk, s) =>
                {
                    // isOk comes only from the web request; parsers log their own exceptions, so a
                    // malformed file still counts as loaded.
                    isOkLoad = isOk;
                    if (isOkLoad)
                    {
                        context.loadedJson = s;
                        context.action(s);
                    }
                });


                // On failure the parsers of earlier files have already replaced their
                // GameResources members, while the rest keep their old values; isDownloadingNow is
                // cleared so StartLoadInfo can retry.
                if (!isOkLoad)
                {
                    if (waitIndicator)
                        waitIndicator.Hide();

                    if (OnErrorLoadJsons != null)
                    {
                        OnErrorLoadJsons();
                    }

                    isDownloadingNow = false;

                    yield break;
                }
            }

            yield return new WaitForSeconds(0.3f);

            if (waitIndicator)
                waitIndicator.Hide();

            isLoadOk = true;

            // The flag is cleared before the event fires, so a handler may start a new load.
            isDownloadingNow = false;


            if (OnFinishedDownlodJsons != null)
            {
                OnFinishedDownlodJsons();
            }
        }



        private void GetJsonFromResources(string urlFile, Action<string> OnJson)
        {
            string pathFile = pathToResourceJson + Path.GetFileNameWithoutExtension(urlFile);

            var fileData = Resources.Load<TextAsset>(pathFile);

            if (fileData != null)
            {
                if (OnJson != null)
                    OnJson(fileData.text);
            }
            else
            {
                Debug.LogError("Dont load json from resource - " + pathFile);
            }
        }

        private void PreloadFromResource()
        {
            foreach (var jsonProcessingContext in jsonProcessingContexts)
            {
                var context = jsonProcessingContext;
                GetJsonFromResources(jsonProcessingContext.jsonUrl,s =>
                {
                    context.loadedJson = s;
                    context.action(s);
                });
            }
        }



        /// <summary>
        /// Each parser follows one pattern: read the named array, map each element by
        /// round-tripping it through ToJson into the target type, add it to a temporary dictionary,
        /// and assign that to GameResources only after the loop, so an aborted parse keeps the
        /// previous value. Here a bad or duplicate entry is logged and skipped, so the rest still
        /// load; with two entries sharing a productId the first is kept.
        /// </summary>
        private static void CreateInAppProductsDetails(string json)
        {
            Dictionary<string, InAppProduct> tempDict = new Dictionary<string, InAppProduct>();
            try
            {
                JsonData jsonClasses = LitJson.JsonMapper.ToObject(json);

                IList<JsonData> list = jsonClasses["inAppProducts"].GetArray();
                foreach (JsonData jObject in list)
                {
                    InAppProduct item = null;
                    try
                    {
                        item = LitJson.JsonMapper.ToObject<InAppProduct>(jObject.ToJson());
                        tempDict.Add(item.productId, item);
                    }
                    catch (Exception ex)
                    {
                        string error = ex.Message;
                        if (item != null)
                            error += " - " + item.productId;
                        Debug.LogError(error);
                    }
                }

                GameResources.dictInAppProducts = tempDict;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - CreateAchievementsDetails");
            }
        }

        /// <summary>
        /// A bad or duplicate entry is rethrown to the outer catch, so one fault discards the whole
        /// fractions file and dictFractionsInfo keeps its old value.
        /// </summary>
        private static void CreatePlaceFractionsDetails(string json)
        {
            try
            {
                var tempDict = new Dictionary<GameEnums.Fraction, FractionJsonInfo>();
                JsonData jsonClasses = LitJson.JsonMapper.ToObject(json);

                IList<JsonData> list = jsonClasses["fractions"].GetArray();
                foreach (JsonData jObject in list)
                {
                    FractionJsonInfo item = null;
                    try
                    {
                        item = LitJson.JsonMapper.ToObject<FractionJsonInfo>(jObject.ToJson());
                        tempDict.Add(item.fraction, item);
                    }
                    catch (Exception ex)
                    {
                        string error = ex.Message;
                        if (item != null)
                            error += " - " + item.fraction;
                        Debug.LogError(error);
                        throw;
                    }
                }

                GameResources.dictFractionsInfo = tempDict;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - CreatePlaceFractionsDetails");
            }
        }

        /// <summary>
        /// Maps only the clientInfo object under the root; a missing key or bad shape is logged and
        /// clientInfo is left unchanged.
        /// </summary>
        private static void CreateClientInfoDetails(string json)
        {
            try
            {
                JsonData root = LitJson.JsonMapper.ToObject(json);

                string clientInfoJson = root["clientInfo"].ToJson();
                GameResources.clientInfo = LitJson.JsonMapper.ToObject<ClientInfo>(clientInfoJson);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - CreatePlaceCreationDetails");
            }
        }

        /// <summary>
        /// As with fractions, any bad entry or duplicate placementId aborts the whole file.
        /// </summary>
        private static void CreateAdsPlacementsDetails(string json)
        {
            try
            {
                Dictionary<string, AdsPlacement> tempDict = new Dictionary<string, AdsPlacement>();

                JsonData jsonClasses = LitJson.JsonMapper.ToObject(json);

                IList<JsonData> list = jsonClasses["adsPlacements"].GetArray();
                foreach (JsonData jObject in list)
                {
                    AdsPlacement item = null;
                    try
                    {
                        item = LitJson.JsonMapper.ToObject<AdsPlacement>(jObject.ToJson());
                        tempDict.Add(item.placementId, item);
                    }
                    catch (Exception ex)
                    {
                        string error = ex.Message;
                        if (item != null)
                            error += " - " + item.placementId;
                        Debug.LogError(error);
                        throw;
                    }
                }

                GameResources.dictAdsPlacements = tempDict;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - CreateAchievementsDetails");
            }
        }

        /// <summary>
        /// Entries are keyed by their position as a string rather than by a field, so keys cannot
        /// collide: the third image gets key "2", and GetImages("2") returns it. A mapping error
        /// still aborts the whole file.
        /// </summary>
        private static void CreateImagesDetails(string json)
        {
            try
            {
                Dictionary<string, ImagesInfo> tempDict = new Dictionary<string, ImagesInfo>();

                JsonData jsonClasses = LitJson.JsonMapper.ToObject(json);

                IList<JsonData> list = jsonClasses["images"].GetArray();
                int index = 0;
                foreach (JsonData jObject in list)
                {
                    ImagesInfo item = null;
                    try
                    {
                        item = LitJson.JsonMapper.ToObject<ImagesInfo>(jObject.ToJson());
                        tempDict.Add(index.ToString(), item);
                    }
                    catch (Exception ex)
                    {
                        string error = ex.Message;
                        if (item != null)
                            error += " - " + item.url;
                        Debug.LogError(error);
                        throw;
                    }
                    index++;
                }


                GameResources.dictImages = tempDict;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - CreateImagesDetails");
            }
        }

        /// <summary>
        /// Keyed by id; any bad entry or duplicate id aborts the whole file.
        /// </summary>
        private static void CreateAchievementsDetails(string json)
        {
            try
            {
                Dictionary<string, AchievementInfo> tempDict = new Dictionary<string, AchievementInfo>();


                JsonData jsonClasses = LitJson.JsonMapper.ToObject(json);

                IList<JsonData> list = jsonClasses["achievements"].GetArray();
                foreach (JsonData jObject in list)
                {
                    AchievementInfo item = null;
                    try
                    {
                        item = LitJson.JsonMapper.ToObject<AchievementInfo>(jObject.ToJson());
                        tempDict.Add(item.id, item);
                    }
                    catch (Exception ex)
                    {
                        string error = ex.Message;
                        if (item != null)
                            error += " - " + item.id;
                        Debug.LogError(error);
                        throw;
                    }

                }


                GameResources.dictAchievementDetails = tempDict;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - CreateAchievementsDetails");
            }
        }

        /// <summary>
        /// No per-entry catch: a bad entry or duplicate id lands in the outer catch and
        /// dictThingsDetails is not replaced.
        /// </summary>
        private static void CreateThingsDetails(string json)
        {
            try
            {
                Dictionary<string, ThingDetails> dictThingsDetails = new Dictionary<string, ThingDetails>();
                JsonData jsonClasses = LitJson.JsonMapper.ToObject(json);

                IList<JsonData> list = jsonClasses["items"].GetArray();
                foreach (JsonData jsonData in list)
                {
                    ThingDetails thingDetail = null;

                    thingDetail = LitJson.JsonMapper.ToObject<ThingDetails>(jsonData.ToJson());

                    dictThingsDetails.Add(thingDetail.id, thingDetail);
                }

                GameResources.dictThingsDetails = dictThingsDetails;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - dictThingsDetails");
            }
        }

        /// <summary>
        /// Maps only the placeCreation object under the root into PlaceCreationInfo.
        /// </summary>
        private static void CreatePlaceCreationDetails(string json)
        {
            try
            {
                JsonData root = LitJson.JsonMapper.ToObject(json);

                string placeCreationJson = root["placeCreation"].ToJson();

                GameResources.placeCreationInfo = LitJson.JsonMapper.ToObject<PlaceCreationInfo>(placeCreationJson);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - CreatePlaceCreationDetails");
            }
        }

        private static void DebugPrintDictNames()
        {
            string debugString = string.Empty;
            string[] names = GameResources.dictThingsDetails.Values.Select(x => x.name).ToArray();

            foreach (var name in names)
            {
                debugString += name + "\n";
            }

            Debug.Log(debugString);
        }

        /// <summary>
        /// Mapping sits outside the inner try, so a malformed entry aborts the whole file, while a
        /// duplicate item key is only logged and the first receipt with that key is kept.
        /// </summary>
        private static void CreateReceiptsDetails(string json)
        {
            try
            {
                Dictionary<string, ReceiptItem> tempDict = new Dictionary<string, ReceiptItem>();

                JsonData jsonClasses = LitJson.JsonMapper.ToObject(json);

                IList<JsonData> list = jsonClasses["receipts"].GetArray();
                foreach (JsonData jsonData in list)
                {
                    var receiptItem = LitJson.JsonMapper.ToObject<ReceiptItem>(jsonData.ToJson());

                    try
                    {
                        tempDict.Add(receiptItem.item, receiptItem);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message + " : " + receiptItem.item);
                    }
                }

                GameResources.dictReceiptItems = tempDict;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - dictThingsDetails");
            }
        }

        private static void CreateShopItemsDetails(string json)
        {
            try
            {
                Dictionary<string, ShopSet> tempDict = new Dictionary<string, ShopSet>();
                JsonData jsonClasses = LitJson.JsonMapper.ToObject(json);

                IList<JsonData> list = jsonClasses["shopSets"].GetArray();
                foreach (JsonData jsonData in list)
                {
                    // A mapping error here or a duplicate id rethrown below aborts the whole file.
                    var shopSet = LitJson.JsonMapper.ToObject<ShopSet>(jsonData.ToJson());
                    try
                    {
                        tempDict.Add(shopSet.id, shopSet);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.Message + " : " + shopSet.id);
                        throw;
                    }
                }


                GameResources.dictShopItems = tempDict;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + " - CreateShopItemsDetails");
            }
        }

        /// <summary>
        /// The whole file is the object, with no wrapper key.
        /// </summary>
        private static void CreateCharacterDetails(string json)
        {
            try
            {
                GameResources.characterDetails = LitJson.JsonMapper.ToObject<CharacterDetails>(json);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message +" - CreateCharacterDetails");
            }
        }

        /// <summary>
        /// Wraps LoadJsonFromWeb, hiding the wait indicator when each file finishes and before its
        /// parser runs, then reporting with the arguments swapped to (isOk, json).
        /// </summary>
        private IEnumerator DownloadJson(string url, Action<bool,string> OnLoadingEnd)
        {
            yield return DownloadFromWeb.LoadJsonFromWeb(url, (json, isOk) =>
            {
                if (waitIndicator)
                    waitIndicator.Hide();

                if (OnLoadingEnd != null)
                    OnLoadingEnd(isOk, json);
            });
        }

        private void ShowErrorDownload(Action OnClose, Action OnExit)
        {
            modalQuestionWindow.SetTextButtons("Close", "Exit", string.Empty);
            modalQuestionWindow.OnPressClose = OnClose;
            modalQuestionWindow.OnPressLeft = OnClose;
            modalQuestionWindow.OnPressRight = OnExit;
            modalQuestionWindow.Show("Error load info.", true);
        }
    }
}
