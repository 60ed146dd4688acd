/*
 * On each click of the Button on the same object, disables it for timePause seconds. This happens
 * only on Android with android set, or on iOS with ios set; on other platforms clicks never
 * disable it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    public class ButtonDisablePressPause : MonoBehaviour
    {
        public bool android;
        public bool ios;
        public float timePause;

        private Button button;

        private void Awake()
        {
            button = GetComponent<Button>();
            if(button !=null)
            button.onClick.AddListener(()=>
            {
                if (Application.platform == RuntimePlatform.Android  && android)
                {
                    StartCoroutine(DisableTimer());
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer && ios)
                {
                    StartCoroutine(DisableTimer());
                }
            });
        }

        public IEnumerator DisableTimer()
        {
            if (button == null)
                yield break;
            button.interactable = false;
            yield return new WaitForSeconds(timePause);
            button.interactable = true;
        }

        private void OnDisable()
        {
            // Deactivating the object stops its coroutines, so the button is made interactable
            // here rather than left disabled.
            button.interactable = true;
        }
    }
}
