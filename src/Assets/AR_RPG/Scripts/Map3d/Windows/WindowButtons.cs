/*
 * Declares a component with no fields or methods, so adding it to an object contributes only what
 * MonoBehaviour itself provides.
 */
using Assets.AR_RPG.Scripts.UI.Window;
using UnityEngine;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using static ServerTypes;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.GameInformation;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class WindowButtons : MonoBehaviour
    {
    }
}
