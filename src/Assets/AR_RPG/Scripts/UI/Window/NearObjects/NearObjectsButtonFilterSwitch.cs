using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI.Window.NearObjects
{
    public class NearObjectsButtonFilterSwitch : ButtonToggleSwitchBase<NearObjectsButtonFilterSwitch.ButtonType>
    {
        /// <summary>
        /// используется в инспекторе для определения кнопки
        /// </summary>
        public enum ButtonType
        {
            PowerPlace,
            Stach
        }
    }
}
