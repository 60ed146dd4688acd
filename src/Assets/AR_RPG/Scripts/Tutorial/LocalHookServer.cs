using System;
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Assets.NetworkApi.Scripts.WebSocket;
using LitJson;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    /// <summary>
    /// Класс предназначен для перехвата ответов и сообшений с сервера когда мы находимся в режиме тутора.
    /// </summary>
    public class LocalHookServer : AccessController<LocalHookServer>
    {
        /// <summary>
        /// Optional handler for intercepted client requests; returning true sends an empty success
        /// result back to the client.
        /// </summary>
        public IHookCommand HookCommandToServerListener { get; set; }

        public void Init()
        {
            AccessController<LocalHookServer>.instance = this;
        }

        #region Для ответов клиенту от сервера

        public void StartServerMessagesHook()
        {
            // в первую очередь запускаем AccumuletePowerPlaceInfo так как после обучения когда все будет возвращено мы
            // сбросим локациии и нужно получать их все заново и записывать.
            var places = GlobalGameInfo.dictPlaceInfo.Values.ToArray();
            foreach (var place in places)
            {
                AccumuletePowerPlaceInfo.SetInfoToDict(place);
            }

            // Для получения сообщений с сервера
            WebSocketEvents.OnHookEventsFromServer = OnHookEventsFromServer;

            // Для посылки сообщений
            WebSocketClient.OnHookSendJsonToServer = OnHookSendJsonToServer;
        }

        #endregion

        /// <summary>
        /// Вызывает событие на клиенте для обучения.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="eventName"></param>
        public void SendWebEvent(object data, string eventName)
        {
            var webEvent = new WebEvent()
            {
                name = eventName,
                data = data
            };

            string json = JsonMapper.ToJson(webEvent);

            Debug.Log(PrettyJson.FormatJson(json));
            
            WebSocketClient.SendCustomEventMessage(json);
        }

        /// <summary>
        /// Обрабатывает события поступающие из вебсокета с сервера
        /// </summary>
        private bool OnHookEventsFromServer(WebSocketEvents.InfoJson infoJson)
        {
            // перехватывает события чтобы в дальнейшем когда хука не будет можно было создать все что нужно на сцене
            AccumuletePowerPlaceInfo.OnEvent(infoJson);

            // возвращаем false, если не обработали событие и true если обработали
            if (infoJson.isCustom) return true;
            return false;
        }

        /// <summary>
        /// Обрабатывает json посылаемый с клиента через вебсокет на сервре.
        /// </summary>
        private bool OnHookSendJsonToServer(string json)
        {
            var jsonData = JsonMapper.ToObject(json);

            // если есть параметр id и параметр name ищем в них параметры заранее определенные
            if (jsonData.Keys.Contains("id") && jsonData.Keys.Contains("name"))
            {
                string id = jsonData["id"].GetString();
                string name = jsonData["name"].GetString();

                // Parsed with int.Parse, so an id outside the int range or a non-numeric id
                // throws.
                long parseID = int.Parse(id);

                // With no listener every request is answered locally with an empty result: its data is
                // an empty object, which the reply's parsing reads as a reply with no fields.
                if (HookCommandToServerListener == null || HookCommandToServerListener.OnHookCommandToServer(parseID, name, json))
                {
                    var result = new WebResult()
                    {
                        id = parseID.ToString(),
                        data = new object()
                    };

                    WebSocketClient.OnReturnMessage(null, JsonMapper.ToJson(result));
                }
            }

            // Always false, so WebSocketClient sends nothing to the server while the tutorial runs.
            return false;
        }

        /// <summary>
        /// Если мы устанавливали слушатели, останавливает его работу.
        /// </summary>
        public void ReturnAllBack()
        {
            WebSocketEvents.OnHookEventsFromServer = null;
            WebSocketClient.OnHookSendJsonToServer = null;
        }

        public void RemoveAllObjects()
        {
            // очищает все что создавалось в обучении а если создавалось там все равно при возврате все будет сново все пересоздавать
            UpdateObjectsFromApi.RemoveAllObjects();
        }

        /// <summary>
        /// Delivers a reply to the client as if the server had answered request id.
        /// </summary>
        public void SendReply(long id, BaseReply reply)
        {
            var result = new WebResult()
            {
                id = id.ToString(),
                data = reply
            };
            WebSocketClient.OnReturnMessage(null, JsonMapper.ToJson(result));
        }

        public class WebEvent
        {
            public string type = "event";
            public string name;
            public object data;
        }

        public class WebResult
        {
            public string type = "result";
            public string id;
            public object data;
        }

        public interface IHookCommand
        {
            bool OnHookCommandToServer(long id, string nameMethod, string json);
        }
    }
}
