/*
 * Streams the device camera onto a renderer's material while this component is enabled. The
 * WebCamTexture is created on the first enable and reused after that. Disabling stops it without
 * discarding it, so re-enabling plays the same texture again. Nothing is started in the editor,
 * and OnCameraPlaying subscribers learn whether playback actually began.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class WebCameraTexture : MonoBehaviour
    {
        public Renderer renderTexture;

        public Vector3 androidRotation;

        public Vector3 iosRotation;

        private WebCamTexture webCamTexture;

        public Action<bool> OnCameraPlaying;

        private void InitTexture()
        {
            if (webCamTexture != null)
            {
                return;
            }

            webCamTexture = new WebCamTexture();
            renderTexture.material.mainTexture = webCamTexture;

            // Only Android gets androidRotation; every other runtime platform uses iosRotation.
            if (Application.platform == RuntimePlatform.Android)
            {
                transform.rotation = Quaternion.Euler(androidRotation);

            }
            else
            {
                transform.rotation = Quaternion.Euler(iosRotation);
            }
        }

        private void OnDisable()
        {
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
            }
        }

        private void OnEnable()
        {
            if (!Application.isEditor)
            {
                try
                {
                    InitTexture();
                    webCamTexture.Play();

                    // Reports isPlaying right after Play, so listeners see false if the camera did
                    // not start.
                    if (OnCameraPlaying != null)
                    {
                        OnCameraPlaying(webCamTexture.isPlaying);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
