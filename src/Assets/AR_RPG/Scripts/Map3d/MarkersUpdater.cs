/*
 * Passes the static UpdateObjectsFromApi events to MapMarkers while the component is enabled,
 * subscribing in OnEnable and unsubscribing in OnDisable. Start rebuilds the markers from the
 * GlobalGameInfo caches in a fixed order: character info, positions, places, stashes, and finally
 * the player marker. Records that belong to the local player delete any marker for that id instead
 * of drawing one.
 */
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d
{
    public class MarkersUpdater : MonoBehaviour
    {
        public MapMarkers mapMarkers;

        void Start()
        {
            RemakeObjects();
        }

        void DelayStart()
        {
        }

        void OnEnable()
        {
            UpdateObjectsFromApi.OnUpdateCharInfo += OnUpdateCharInfo;
            UpdateObjectsFromApi.OnUpdateCoord += OnUpdateCoord;
            UpdateObjectsFromApi.OnDeleteObjectFromMap += OnDeleteObjectFromMap;
            UpdateObjectsFromApi.OnUpdatePlaceInfo += OnUpdatePlaceInfo;
            UpdateObjectsFromApi.OnUpdateStashInfo += OnUpdateStashInfo;
            UpdateObjectsFromApi.OnUpdateStat += OnUpdateStat;
            UpdateObjectsFromApi.OnInventoryUpdate += OnInventoryUpdate;
        }


        void OnDisable()
        {
            UpdateObjectsFromApi.OnUpdateCharInfo -= OnUpdateCharInfo;
            UpdateObjectsFromApi.OnUpdateCoord -= OnUpdateCoord;
            UpdateObjectsFromApi.OnDeleteObjectFromMap -= OnDeleteObjectFromMap;
            UpdateObjectsFromApi.OnUpdatePlaceInfo -= OnUpdatePlaceInfo;
            UpdateObjectsFromApi.OnUpdateStashInfo -= OnUpdateStashInfo;
            UpdateObjectsFromApi.OnUpdateStat -= OnUpdateStat;
            UpdateObjectsFromApi.OnInventoryUpdate -= OnInventoryUpdate;
        }

        /// <summary>
        /// A record flagged as the player's own removes its marker. Any other record, including
        /// null, goes to UpdateOtherPlayer, which ignores null.
        /// </summary>
        void OnInventoryUpdate(DataFromApi.CharInfo charInfo)
        {
            if (charInfo != null && charInfo.my == true)
            {
                mapMarkers.DeleteObjectById(charInfo.objectId);
            }
            else
            {
                mapMarkers.UpdateOtherPlayer(charInfo);
            }
        }

        void OnUpdateStat(DataFromApi.CharInfo charInfo, EventUpdateStat.EventReply eventReply)
        {
            mapMarkers.UpdateStateIndo(charInfo,eventReply);
        }

        void OnUpdateStashInfo(long objectId, DataFromApi.StashInfo stashInfo)
        {
            mapMarkers.UpdateStashPlace(stashInfo);
        }

        /// <summary>
        /// Character info must come before positions. UpdateObjectPosition only moves existing
        /// markers, so the position pass can move only the markers the character pass has already
        /// created.
        /// </summary>
        public void RemakeObjects()
        {
            foreach (var charInfo in GlobalGameInfo.dictCharactersInfo)
            {
                OnUpdateCharInfo(charInfo.Key,charInfo.Value);
            }
            foreach (var objectPosition in GlobalGameInfo.dictObjectPositions)
            {
                OnUpdateCoord(objectPosition.Key,objectPosition.Value.val);
            }


            foreach (var placeInfo in GlobalGameInfo.dictPlaceInfo)
            {
                OnUpdatePlaceInfo(placeInfo.Key, placeInfo.Value);
            }
            foreach (var stashInfo in GlobalGameInfo.dictStashInfo)
            {
                OnUpdateStashInfo(stashInfo.Key, stashInfo.Value);
            }
            mapMarkers.UpdatePlayer();
        }

        void OnDeleteObjectFromMap(long id)
        {
            mapMarkers.DeleteObjectById(id);
        }

        void OnUpdatePlaceInfo(long id, DataFromApi.PlaceInfo placeInfo)
        {
            mapMarkers.UpdatePowerPlace(placeInfo);
        }


        /// <summary>
        /// The record's my flag decides whether to delete, and a null record is ignored.
        /// </summary>
        void OnUpdateCharInfo(long objectId,DataFromApi.CharInfo charInfo)
        {
            if (charInfo != null && charInfo.my == true)
            {
                mapMarkers.DeleteObjectById(objectId);
            }
            else
            {
                ///Приходит запись об информации пользователя раньше чем задано игровое имя. Поэтому был двайной маркер - обработали сначала coords и создали не обновленный маркер.
                if (mapMarkers != null && charInfo != null)
                {
                    mapMarkers.UpdateOtherPlayer(charInfo);
                }
            }
           

        }


        /// <summary>
        /// This handler decides by the player's id list, because a bare coordinate update carries
        /// no my flag.
        /// </summary>
        void OnUpdateCoord(long objectId,MapCoordinates mapCoordinates)
        {
            if (GlobalGameInfo.IsIdContainsPlayerCharacterIds(objectId))
            {
                mapMarkers.DeleteObjectById(objectId); // Удалить маркер собственного игрока
            }
            else
            {
                mapMarkers.UpdateObjectPosition(objectId, mapCoordinates);
            }
        }

        public void DestroyAllObjects()
        {
            mapMarkers.DeleteAllObjects();
        }
    }
}
