/*
 * Simulates a companion bot for the tutorial by sending locally built websocket events that use
 * object id -1 for the bot. CreateFollowBot sets GlobalValues.isTutorialActive and starts
 * InitFollowBot. After a short wait, that coroutine sends the bot's character info from a text
 * asset, then starts a loop that sends a new bot position beside the player every 0.3 seconds
 * while the flag stays true. OnAttackMarkerAction clears the flag, which ends the loop, and
 * disabling the component sends a delete event for the bot.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using LitJson;
using static ServerTypes;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class FollowBot : MonoBehaviour
    {
        [LMultiline(1)]
        public LString localizedString;

        public TextAsset followBotCharInfoText;
        public TextAsset followBotAttack;

        public PlayerCharacterMarker playerMarker;
        public MapMarkers mapMarkers;

        // координаты бота
        public MapCoordinates followBotCoord;

        // расстояние от бота до игрока
        public double dist;

        // максимальное разрешенное расстояние, меньше - бот прекращает движение
        public double maxDistanceToPlayer = 0.004;

        private void OnEnable()
        {
            Debug.Log(localizedString);
        }

        public void CreateFollowBot()
        {
            // Must be set before the coroutine starts, because DelayedSendBotCoordBesidePlayer
            // loops only while this flag is true.
            GlobalValues.isTutorialActive = true;
            StartCoroutine(InitFollowBot());
        }

        private void OnDisable()
        {
            RemoveBot();
        }

        private void Start()
        {
        }

        private void RemoveBot()
        {
            var data = new EventDeleteObject.EventReply();
            // -1 is the same id used for the bot marker lookup and for the position events, so
            // this removes that bot.
            data.objectId = -1;

            var reply = new EventSend()
            {
                type = "event",
                name = "event.delete_object",
                data = data
            };

            var json = JsonMapper.ToJson(reply);

            WebSocketClient.SendCustomEventMessage(json);
        }

        private IEnumerator InitFollowBot()
        {
            yield return new WaitForSeconds(0.1f);

            followBotCoord = CalculateCoordBesidePlayer();
            // The text asset is sent as ready-made JSON, without parsing.
            WebSocketClient.SendCustomEventMessage(followBotCharInfoText.text);
            StartCoroutine(DelayedSendBotCoordBesidePlayer());
        }

        /// <summary>
        /// Временный метод для тестирования боя
        /// </summary>
        private void AttackDebug()
        {
            OnAttackMarkerAction(GetGameMarkerBot());
        }

        private void OnAttackMarkerAction(GameMarkerBase gameMarkerBase)
        {
            // Reads the attack JSON's "data" object as a BattleSnap and writes the current hero's
            // id and stats into fighter index 1. When a hero is present, it also clears
            // isTutorialActive, which stops the position loop, and saves settings.
            var data = JsonMapper.ToObject(followBotAttack.text);

            if (data.Keys.Contains("data"))
            {
                string jsonfinal = data["data"].ToJson();
                var mess = LitJson.JsonMapper.ToObject<BattleSnap>(jsonfinal);

                var myHero = GlobalGameInfo.currentPlayerCharacterInfo;
                if (myHero != null)
                {
                    mess.fighters[1].characterId = myHero.characterId;
                    mess.fighters[1].stats.UpdateStates(myHero.stats);

                    GlobalValues.isTutorialActive = false;
                    SavedSettings.Save(false);
                }
                else
                {
                    Debug.LogError("GlobalGameInfo.currentPlayerCharacterInfo == null");
                }
            }
        }

        /// <summary>
        /// Возвращает координаты бота.
        /// </summary>
        private MapCoordinates GetCoordBot()
        {
            var markerBot = GetGameMarkerBot();
            if (markerBot != null)
            {
                return markerBot.GetPosition();
            }

            // With no bot marker yet, (0, 0) is used as the bot position, so the first placement
            // interpolates from there toward the player.
            return new MapCoordinates(0, 0);
        }

        /// <summary>
        /// Возвращает маркер бота.
        /// </summary>
        private GameMarkerBase GetGameMarkerBot()
        {
            // все существующие в игре маркеры
            return mapMarkers.GetMarkerToId(-1); // тут находии нужный маркет бота
        }

        /// <summary>
        /// Отправляет по веб-сокету координаты бота
        /// </summary>
        private IEnumerator DelayedSendBotCoordBesidePlayer()
        {
            // Each pass recomputes the spot from the current player position, so the bot keeps
            // following. Clearing GlobalValues.isTutorialActive ends the loop after the current
            // wait.
            while (GlobalValues.isTutorialActive)
            {
                var eventPosition = new EventObjectPosition.EventReply();
                eventPosition.objectId = -1;
                eventPosition.position = new GeoPosition();

                var botCoord = CalculateCoordBesidePlayer();
                eventPosition.position.lat = botCoord.latitude;
                eventPosition.position.lon = botCoord.longitude;

                var reply = new EventSend()
                {
                    type = "event",
                    name = "event.object_position",
                    data = eventPosition
                };

                var jsonPosition = JsonMapper.ToJson(reply);

                WebSocketClient.SendCustomEventMessage(jsonPosition);

                yield return new WaitForSeconds(0.3f);
            }
        }

        /// <summary>
        /// Расчет координат бота рядом с игроком.
        /// </summary>
        private MapCoordinates CalculateCoordBesidePlayer()
        {
            // координаты игрока
            var myPosition = playerMarker.GetPosition();
            // Passed by ref, so the GPS controller may replace the marker position with the device
            // location.
            AccessController<PositionGPSController>.instance.GetLocation(ref myPosition);
            var botPosition = GetCoordBot();

            // Measured in the units of MapUtils.DistanceBetweenPointsKm, the same units as
            // maxDistanceToPlayer.
            dist = MapUtils.DistanceBetweenPointsKm(myPosition, botPosition);

            // проверяет, находится ли бот ближе, чем может ходить
            if (dist > 0.1)
            {
                // The factor t = 1 - maxDistanceToPlayer / dist places the bot on the line from
                // its position toward the player, maxDistanceToPlayer short of the player when
                // distance scales linearly. For dist 0.5, the ratio is 0.008 and t is 0.992. In
                // this branch the public dist field is left holding that ratio rather than the
                // distance.
                dist = (float) maxDistanceToPlayer / dist;
                followBotCoord = MapCoordinates.Lerp(botPosition, myPosition, (float) (1 - dist));
            }
            else
            {
                // Uses the same interpolation factor as the branch above, computed without
                // overwriting dist.
                followBotCoord = MapCoordinates.Lerp(botPosition, myPosition, (float) (1 - (maxDistanceToPlayer / dist)));
            }

            return followBotCoord;
        }

        private class EventSend
        {
            public string type;
            public string name;
            public object data;
        }
    }
}
