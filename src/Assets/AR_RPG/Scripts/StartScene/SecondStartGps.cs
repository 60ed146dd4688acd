/*
 * Awake asks the global position controller to run its second GPS start step.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class SecondStartGps:MonoBehaviour
    {
        private void Awake()
        {
            GlobalGameController.instance.positionController.SecondStartGps();
        }
    }
}
