/*
 * Opens the given URL with Application.OpenURL.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class OpenURL : MonoBehaviour
    {
        public void Open(string url)
        {
            Application.OpenURL(url);
        }
    }
}
