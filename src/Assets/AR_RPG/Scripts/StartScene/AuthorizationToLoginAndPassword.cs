/*
 * Scene component that holds a NetworkCommands reference and offers StartAuthorization as an entry
 * point for login-and-password sign-in that UI events can call.
 */
using Assets.AR_RPG.Scripts.BuildInfo;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Analytics;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class AuthorizationToLoginAndPassword : MonoBehaviour
    {
        public NetworkCommands networkCommands;
        
        
        public void StartAuthorization ()
        {
        }
    }
}
