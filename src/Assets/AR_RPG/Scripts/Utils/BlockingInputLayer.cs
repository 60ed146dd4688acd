/*
 * Shows or hides the object this component sits on; Enable and Disable only toggle the
 * GameObject's active state.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class BlockingInputLayer : MonoBehaviour
    {
        public BlockingInputLayer()
        {

        }

        public void Enable()
        {
            this.gameObject.SetActive(true);
        }

        public void Disable()
        {
            this.gameObject.SetActive(false);
        }
    }
}
