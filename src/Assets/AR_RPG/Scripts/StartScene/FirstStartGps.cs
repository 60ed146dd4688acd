/*
 * Awake asks the position controller of the global game controller to run its first GPS start
 * step; the Work coroutine fetches a fixed image URL and logs the error and response text.
 */
using System.Collections;
using UnityEngine;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class FirstStartGps:MonoBehaviour
    {
        private void Awake()
        {
            GlobalGameController.instance.positionController.FirstStartGps();
        }

        private void Start()
        {
        }


        IEnumerator Work()
        {
            string url = "https://test.gameserver.example/images/items/resources/magia.png";
            WWW www = new WWW (url);

            yield return www;
            Debug.Log(www.error);
            Debug.Log(www.text);
        }
    }
}
