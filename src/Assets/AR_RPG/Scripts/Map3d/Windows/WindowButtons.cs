using Assets.AR_RPG.Scripts.UI.Window;
using UnityEngine;
using Assets.AR_RPG.Scripts.GlobalEvent;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using ServerTypes;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using RuntimeObjects;
using Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Game.Environment.Objects.Links;
using Assets.AR_RPG.Scripts.Utils.GpsDistanceCalbulator;
using Assets.AR_RPG.Scripts.Game.Environment.Objects.Orders;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Ar;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    /// <summary>
    /// No members; the imports are all it holds.
    /// </summary>
    public class WindowButtons : MonoBehaviour
    {
    }
}
