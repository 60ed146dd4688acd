// The host's part: the AR view's own parts (the map builds the view, its ground and ground switch): the camera
// turned by the gyroscope (GyroController) or by touch (TouchRotateArCamera) as RotateController picks, the
// camera's picture (WebCameraTexture over the device's stand-in), the aim at the screen's centre, the bubble of
// the aimed marker, the use button with its 3 s capture progress, and the AR GUI's buttons.
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Map3d.GestureRecognition;
using Assets.AR_RPG.Scripts.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>Height of the AR camera above the markers' ground: a phone held at eye level, over the
        /// middle of a marker's model.</summary>
        const float ArEyeHeight = 0.5f;

        static void BuildMapActionsAr(MapSceneParts map)
        {
            var ar = map.ar;
            var view = ar.transform;

            // The camera: GyroCamera (the map's), turned by one of the two rotation sources.
            var camera = ar.arGroundSwitch.gyroCamera;
            camera.transform.localPosition = new Vector3(0f, ArEyeHeight, 0f);
            var gyro = camera.gameObject.AddComponent<GyroController>();
            gyro.enabled = false;
            var touch = camera.gameObject.AddComponent<TouchRotateArCamera>();
            touch.enabled = false;
            touch.rootCamera = camera.transform;
            touch.rangeY = new Vector2(-60f, 60f);
            // The device's stand-in is held upright: its camera looks along the AR view's forward (east).
            Input.gyro.attitude = Quaternion.Euler(90f, 0f, 0f);

            var feed = Node3d(view, "CameraFeed").AddComponent<WebCameraTexture>();
            feed.renderTexture = feed.gameObject.AddComponent<MeshRenderer>();
            ar.webCameraTexture = feed;

            var aim = Node3d(view, "Aim").AddComponent<AimComponent>();
            aim.mapMarkers = map.markers;
            aim.arCamera = camera;
            aim.rootCenterCamera = camera.transform;
            aim.startSize = 1f;
            aim.endSize = 1.5f;
            ar.aim = aim;

            // The AR GUI (Map3dScene shows it with the view).
            var gui = map.scene.arGuiRoot;
            var bubble = Ui.Add<InfoBubble>(gui, "InfoBubble");
            bubble.textLabel = Tmp(bubble.transform, "Aimed");
            ar.infoBubble = bubble;
            ar.useButton = HoldButton(gui, "Use", "Use");
            ar.flashImage = Ui.Image(ar.useButton.transform, "UseFlash");
            ar.flashImage.enabled = false;
            var progress = Ui.Add<CaptureProgress>(gui, "CaptureProgress");
            progress.cartureProgressImage = Ui.Image(progress.transform, "Fill");
            ar.cartureProgress = progress;
            ar.buttonSwitchArGround = Ui.Button(gui, "ArGround", "Ground", ar, "OnSwitchGroundSkybox").transform;
            Ui.Button(gui, "ToMap", "Map", map.scene, "ShowMap");
            var placeWindow = map.scene.actionToObjectHandler.windowCreatePowerPlace;
            Ui.Button(gui, "FoundPlaceHere", "Found a place here", placeWindow, "OnStartCreateClot");

            // The first entry's tutorial: its steps are the tutorial's (none here).
            var tutorial = Node3d(view, "ArTutorial").AddComponent<TutorialSteps>();
            tutorial.saveNameLearning = "first_enter_ar";
            ar.learningFirstEnterToAr = tutorial;

            var rotate = Node3d(view, "Rotate").AddComponent<RotateController>();
            rotate.gyroController = gyro;
            rotate.arRotateCamera = touch;
            rotate.arGroundSwitch = ar.arGroundSwitch;
            rotate.buttonSwitchGround = ar.buttonSwitchArGround;
        }
    }
}
