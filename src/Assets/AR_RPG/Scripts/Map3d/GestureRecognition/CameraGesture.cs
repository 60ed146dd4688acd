/*
 * Wires camera controls to gesture recognizers at Awake. One-finger rotation and two-finger twist
 * turn cameraMain around its vertical axis with opposite signs. Pinch or scroll input moves a
 * clamped zoom value into zoomAnimation.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    public class CameraGesture : MonoBehaviour
    {
        public Transform cameraMain;
        public GestureRecognitionController gestureRecognitionController;

        public Scripts.Utils.AnimationToTime.AnimationToTime zoomAnimation;
        public float zoomValue = 0.5f;

        private void Awake()
        {
            // Applies the starting zoom before any gesture can change it.
            zoomAnimation.ChangeValue(zoomValue);
            
            TouchRotateRecognizer oneTouch = new TouchRotateRecognizer();
            oneTouch.OnRotate = (f) =>
            {
                cameraMain.transform.Rotate(0, f, 0);
            };
            gestureRecognitionController.AddRecognizer(oneTouch);

            
            PinchRecognizer pinchRecognizer = new PinchRecognizer();
            pinchRecognizer.OnPinchFloat = (f) =>
            {
                // Maps pinch amount to zoom within 0..1. A mouse-wheel step of 0.1 arrives as 20
                // and raises zoom by 0.08.
                zoomValue += f * 0.004f;
                zoomValue = Mathf.Clamp(zoomValue, 0f, 1f);
                
                zoomAnimation.ChangeValue(zoomValue);
                UnityEngine.Debug.Log(f);
            };
            gestureRecognitionController.AddRecognizer(pinchRecognizer);
            
            
            var twoTouchRotationRecognizer = new TwoTouchRotationRecognizer();
            twoTouchRotationRecognizer.OnRotationFloat = (f) =>
            {
                cameraMain.transform.Rotate(0, -f, 0);
            };
            gestureRecognitionController.AddRecognizer(twoTouchRotationRecognizer);

        }
    }
}
