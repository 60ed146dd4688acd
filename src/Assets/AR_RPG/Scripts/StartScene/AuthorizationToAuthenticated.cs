/*
 * StartAuthorization initialises the global values first and then the global game controller, in
 * that order, to begin the authenticated start-up.
 */
using System;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class AuthorizationToAuthenticated : MonoBehaviour
    {
        public NetworkCommands networkCommands;
        public Action OnAuthorizationOk;

        public void StartAuthorization()
        {
            GlobalValues.Init();
            GlobalGameController.InitController();
        }
    }
}
