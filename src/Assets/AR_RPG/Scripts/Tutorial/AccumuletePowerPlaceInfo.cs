/*
 * Keeps a static table of place info keyed by objectId. It is filled from websocket events whose
 * name contains the place-info event name, or by direct calls to SetInfoToDict. Each stored entry
 * is passed to OnUpdatePlaceInfo at once, and UpdateAllInfo replays every stored entry, so a
 * subscriber that attaches later can still receive the current state.
 */
using System;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    /// <summary>
    /// Класс для хранения информации о <see cref="Assets.AR_RPG.Scripts.DataFromApi.PlaceInfo"/> где аккумулируется мощь.
    /// </summary>
    public class AccumuletePowerPlaceInfo
    {
        private static string methodPlaceInfoNeme;

        static AccumuletePowerPlaceInfo()
        {
            EventPlaceInfo eventPlaceInfo = new EventPlaceInfo();
            // The event name is read from a fresh EventPlaceInfo, so matching follows whatever
            // name that class reports.
            methodPlaceInfoNeme = eventPlaceInfo.name;

            dictPlaceInfo = new Dictionary<long, PlaceInfo>();
        }

        public static Action<PlaceInfo> OnUpdatePlaceInfo;

        private static Dictionary<long, PlaceInfo> dictPlaceInfo { get; set; }

        public static void UpdateAllInfo()
        {
            if (OnUpdatePlaceInfo != null)
            {
                foreach (var placeInfo in dictPlaceInfo.Values)
                {
                    OnUpdatePlaceInfo(placeInfo);
                }
            }
        }

        public static void OnEvent(WebSocketEvents.InfoJson infoJson)
        {
            // Substring match: any event name containing the place-info name is parsed as
            // PlaceInfo.
            if (infoJson.name.Contains(methodPlaceInfoNeme))
            {
                var placeInfo = LitJson.JsonMapper.ToObject<PlaceInfo>(infoJson.data);
                if (placeInfo != null)
                {
                    SetInfoToDict(placeInfo);
                }
            }
        }

        public static void SetInfoToDict(PlaceInfo placeInfo)
        {
            // Remove then Add replaces an entry, so the latest info for an objectId wins instead
            // of Add throwing on a duplicate key.
            if (dictPlaceInfo.ContainsKey(placeInfo.objectId))
            {
                dictPlaceInfo.Remove(placeInfo.objectId);
            }

            dictPlaceInfo.Add(placeInfo.objectId, placeInfo);

            if (OnUpdatePlaceInfo != null) OnUpdatePlaceInfo(placeInfo);
            Debug.Log(dictPlaceInfo.Count);
        }
    }
}
