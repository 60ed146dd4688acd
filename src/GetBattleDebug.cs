/*
 * Sends a GetInfo request with empty parameters through NetworkController.SendBackToReply. The
 * reply callback returns immediately, so the round trip has no visible effect here.
 */
using System;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using UnityEngine;
using UnityEngine.UI;

public class GetBattleDebug : MonoBehaviour
{
    private static Action<GetInfo.Reply> replyAction;

    public void OnGetBattle()
    {

        GetInfo.Params _params = new GetInfo.Params
        {

        };

        GetInfo getInfo = new GetInfo(_params);


        Assets.AR_RPG.Scripts.Network.NetworkController.SendBackToReply<GetInfo.Reply>(getInfo, (reply) =>
        {
            return;
        });
    }


}
