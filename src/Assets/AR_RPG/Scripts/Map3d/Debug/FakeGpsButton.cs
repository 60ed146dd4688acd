/*
 * Debug button that toggles fake GPS on the shared PositionGPSController instance, which must
 * exist before Start runs. The label is refreshed right after each toggle and once at Start.
 */
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.DebugTools
{
    public class FakeGpsButton : MonoBehaviour
    {
        public Button button;
        public Text textInfo;
        // Start is called before the first frame update
        void Start()
        {
            UpdateLabel();
            
            button.onClick.AddListener(() =>
            {
                AccessController<PositionGPSController>.instance.fakeGpsCoordinates.isFakeGPS = !AccessController<PositionGPSController>.instance.fakeGpsCoordinates.isFakeGPS;
                UpdateLabel();
            });
        }

        /// <summary>
        /// The label reads GPS while fake GPS is on and Fake gps while it is off, naming the mode a
        /// press switches to.
        /// </summary>
        private void UpdateLabel()
        {
            if (AccessController<PositionGPSController>.instance.fakeGpsCoordinates.isFakeGPS)
            {
                textInfo.text = "GPS";
            }
            else
            {
                textInfo.text = "Fake gps";
            }
        }
        
        // Update is called once per frame
        void Update()
        {
        
        }
    }
}
