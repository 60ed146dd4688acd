/*
 * Keeps a JSON text asset for the first battle and has a first-battle initialization handler whose
 * body is empty.
 */
using Assets.AR_RPG.Scripts.Arena.BattleLogScripts;
using Newtonsoft.Json;
using static ServerTypes;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena.TutorialEventsSender
{
    public class TutorialSenderEvents : MonoBehaviour
    {
        public TextAsset jsonBattleInfoFirstBattle;

        #region Events senders

        public void OnStartInitializationFirstBattle()
        {
        }

        #endregion
    }
}
