/*
 * Applies the assigned SetLanguage during Awake. With none assigned it does nothing.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class SetLanguagesToStart : MonoBehaviour
    {
        public I2.Loc.SetLanguage setLanguage;

        void Awake()
        {
            if (setLanguage != null)
            {
                setLanguage.ApplyLanguage();
            }
        }

        void Update()
        {
        }
    }
}
