/*
 * Turns event JSON from the server or from local code into named entries and delivers them to
 * listeners on the main thread. OnEventJson can run on socket threads; it appends each entry to a
 * queue under lockObject, or parks it in a per-name list while that name is frozen. Unfreezing
 * moves parked entries to the end of the queue. WebSocketClient.OnUpdate calls UpdateCustom each
 * frame, which drains the queue through DispatchEvent to every listener registered for the name.
 * The static freeze methods act on the most recently constructed instance.
 */
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Scripts;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.WebSocket
{
    public class WebSocketEvents
    {
        public class InfoJson
        {
            public string name;
            public string data;
            public bool isCustom;
        }

        /// <summary>
        /// When set, it can veto listener dispatch by returning false; the event is still logged to
        /// file.
        /// </summary>
        public static Func<InfoJson, bool> OnHookEventsFromServer;

        /// <summary>
        /// Listeners by event name; a HashSet, so adding the same listener twice keeps one entry.
        /// </summary>
        Dictionary<string, HashSet<WebSocketEvent>> listaners;
        LinkedList<InfoJson> stackCallToMainThead;
        /// <summary>
        /// Entries held back for each frozen name, in arrival order, until
        /// RemoveFreezeJsonNameEvent releases them.
        /// </summary>
        Dictionary<string, List<InfoJson>> frozenListJsons;

        static WebSocketEvents instance;
        public WebSocketEvents()
        {
            instance = this;
            frozenListJsons = new Dictionary<string, List<InfoJson>>();
            listaners = new Dictionary<string, HashSet<WebSocketEvent>>();
            stackCallToMainThead = new LinkedList<InfoJson>();
        }

        /// <summary>
        /// A listener sets this during dispatch to end the current UpdateCustom pass after its
        /// event; the getter is private, so only this class reads it.
        /// </summary>
        public static bool IsRestartAfterExecute { private get; set; }

        public static void AddFreezeJsonNameEvent(string name)
        {
            instance.FrizeJsons(name);
        }

        public static void RemoveFreezeJsonNameEvent(string name)
        {
            instance.UnfrozenJsons(name);
        }

        /// <summary>
        /// Freezing also pulls the queued entries of that name, so none of them is dispatched until
        /// the name is unfrozen. next is read before Remove because Remove detaches the node and
        /// clears its Next link.
        /// </summary>
        void FrizeJsons(string name)
        {
            lock (lockObject)
            {
                if (!frozenListJsons.ContainsKey(name))
                {
                    frozenListJsons.Add(name, new List<InfoJson>(10));
                }
                List<InfoJson> listJsons = frozenListJsons[name];

                if (stackCallToMainThead != null)
                {

                    LinkedListNode<InfoJson> current = stackCallToMainThead.First;

                    while (current != null)
                    {
                        var next = current.Next;

                        if (current.Value.name == name)
                        {
                            stackCallToMainThead.Remove(current);
                            listJsons.Add(current.Value);
                        }

                        current = next;
                    }
                }
            }
        }

        /// <summary>
        /// Released entries go to the end of the queue, behind anything queued while the name was
        /// frozen. Example: with A1 frozen and B1 queued later, unfreezing A gives the order B1,
        /// A1.
        /// </summary>
        void UnfrozenJsons(string name)
        {
            lock (lockObject)
            {
                if (frozenListJsons.ContainsKey(name))
                {
                    List<InfoJson> listJsons = frozenListJsons[name];
                    foreach (var json in listJsons)
                    {
                        stackCallToMainThead.AddLast(json);
                    }
                    listJsons.Clear();
                    frozenListJsons.Remove(name);
                }
            }
        }

        bool IsContentFreezeName(string name)
        {
            return frozenListJsons.ContainsKey(name);
        }

        /// <summary>
        /// Called only from OnEventJson, under lockObject.
        /// </summary>
        void AddFreezeJson(InfoJson json)
        {
            if (!frozenListJsons.ContainsKey(json.name))
            {
                frozenListJsons.Add(json.name, new List<InfoJson>(10));
            }

            List<InfoJson> listJsons = frozenListJsons[json.name];
            listJsons.Add(json);
        }

        /// <summary>
        /// eventListener.name decides which events reach the listener; a null name cannot be a
        /// dictionary key.
        /// </summary>
        public void AddListener(WebSocketEvent eventListener)
        {
            HashSet<WebSocketEvent> list = null;
            if (!listaners.TryGetValue(eventListener.name, out list))
            {
                list = new HashSet<WebSocketEvent>();
                listaners.Add(eventListener.name, list);
            }

            list.Add(eventListener);
        }

        /// <summary>
        /// Returns false only when no listener is registered under that name. Removing an unknown
        /// listener from an existing name still returns true, and a set left empty is removed
        /// together with its name.
        /// </summary>
        public bool RemoveListener(WebSocketEvent eventListener)
        {
            if (eventListener != null)
            {
                HashSet<WebSocketEvent> list = null;
                if (listaners.TryGetValue(eventListener.name, out list))
                {
                    list.Remove(eventListener);

                    if (list.Count <= 0)
                    {
                        listaners.Remove(eventListener.name);
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// data is serialised again with ToJson and is empty when absent. JSON without a name is
        /// dropped and returns false. Example: {"name":"hit","data":{"hp":3}} queues name "hit"
        /// with data {"hp":3}.
        /// </summary>
        public bool OnEventJson(string jsonText, bool isCustom = false)
        {
            JsonData jd = JsonMapper.ToObject(jsonText);

            string data = string.Empty;
            string eventName = string.Empty;

            if (jd.Keys.Contains("data"))
                data = jd["data"].ToJson();

            if (jd.Keys.Contains("name"))
                eventName = jd["name"].GetString();
            else
                return false;

            InfoJson infoJson = new InfoJson();
            infoJson.name = eventName;
            infoJson.data = data;
            infoJson.isCustom = isCustom;
            lock (lockObject)
            {
                if (IsContentFreezeName(infoJson.name))
                {
                    AddFreezeJson(infoJson);
                    return true;
                }

                stackCallToMainThead.AddLast(infoJson);
            }

            return true;
        }

        /// <summary>
        /// Guards the queue and the frozen lists. Monitor locks are re-entrant, so a listener
        /// running inside UpdateCustom can freeze or unfreeze names on the same thread.
        /// </summary>
        object lockObject = new object();

        void OnHandlerJson(string name, string data)
        {
            // Quotes are stripped from the name before the lookup.
            name = name.Replace("\"", string.Empty);

            HashSet<WebSocketEvent> listEvents = null;

            if (listaners.TryGetValue(name, out listEvents))
            {
                // Listeners are copied first, so one of them can add or remove listeners while
                // being invoked. A listener that throws is logged with the pretty-printed data,
                // and the rest still run.
                WebSocketEvent[] events = listEvents.ToArray();
                foreach (var e in events)
                {
                    if (e != null)
                    {
                        try
                        {
                            e.InvokeJson(data);
                            ApiDebuger.UpdateEvent(e);
                        }
                        catch (Exception e1)
                        {
                            Debug.LogException(e1);
                            string json = PrettyJson.FormatJson(data);

                            Debug.LogError("ParseError - " + name + " - " + json);
                        }
                    }
                }
            }
            else
            {
                ApiDebuger.UpdateDontFindEventHandler(name, data);
                Debug.Log("<color=red> Dont find handler: " + name + "</color>");
            }
        }

        public void RemoveAllEventListeners()
        {
            listaners.Clear();
        }

        /// <summary>
        /// Runs under lockObject, so handlers run while holding it. Without a restart request every
        /// event queued at the start is handled in one pass.
        /// </summary>
        public void UpdateCustom()
        {
            lock (lockObject)
            {
                // Iterates a copy. Remove returns false when a listener has since frozen that
                // entry's name and moved the entry out; such entries are skipped.
                InfoJson[] listJsons = stackCallToMainThead.ToArray();
                foreach (var json in listJsons)
                {
                    if (!stackCallToMainThead.Remove(json))
                        continue;
                    DispatchEvent(json);
                    if (IsRestartAfterExecute)
                    {
                        // Events already handled have been removed, and later ones wait for the next
                        // update. This lets a handler freeze names or change listeners before the
                        // rest are delivered.
                        IsRestartAfterExecute = false;
                        return;
                    }
                }
                IsRestartAfterExecute = false;
            }
        }

        void DispatchEvent(InfoJson eventInfo)
        {
            if (OnHookEventsFromServer == null || OnHookEventsFromServer(eventInfo))
            {
                OnHandlerJson(eventInfo.name, eventInfo.data);
            }

            LogToFile.PrettyEventFormatJsonLog(eventInfo.data,eventInfo.name, "events.txt");
        }

    }
}
