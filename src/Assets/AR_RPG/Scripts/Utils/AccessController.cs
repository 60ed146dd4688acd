/*
 * Per-type singleton base: each closed type AccessController<T> has its own static instance.
 * Reading it while it is null first calls GlobalGameController.InitController, then returns
 * whatever the field holds.
 */
using Assets.AR_RPG.Scripts.GameControllerScripts;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class AccessController<T> : MonoBehaviour
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (AccessController<T>._instance == null)
                {
                    GlobalGameController.InitController();
                }
                return AccessController<T>._instance;
            }
            set
            {
                AccessController<T>._instance = value;
            }
        }
    }
}
