/*
 * Declares a workshop subclass of NetworkCommands that adds no members, so it behaves as its base.
 */
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using static Assets.NetworkApi.Scripts.Api.Commands.Workshop.CreateItem;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopNetwork : NetworkCommands
    {
    }
}
