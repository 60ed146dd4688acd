/*
 * Runs the AR view: entering and leaving AR mode, reacting to the aim, and acting on the use
 * button. Show and Hide toggle the object and mapMarkers.isArMode, save and restore the markers'
 * rotation, and refresh the map objects. OnEnable wires the webcam, aim and button callbacks. Aim
 * enter and exit drive the info bubble and cancel captures, and a press on a target within GPS
 * action range either starts a timed capture or attacks. Update refreshes the bubble text and the
 * flash image every 0.3 s, and on every frame sets aim.isCanUsing, which drives the aim's scale.
 */
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class ArComponent : MonoBehaviour
    {
        public Transform vrArenaRoot;

        public MapMarkers mapMarkers;

        public AimComponent aim;

        public CaptureProgress cartureProgress;
        public WebCameraTexture webCameraTexture;

        public PlayerCharacterMarker playerCharacterMarker;

        public ArGroundSwitch arGroundSwitch;

        public InfoBubble infoBubble;

        public Transform buttonSwitchArGround;

        public PressedButton useButton;

        public Image flashImage;

        [Header("Learning")]
        public TutorialSteps learningFirstEnterToAr;

        private Quaternion defaultRotation;

        void Awake()
        {
            infoBubble.Hide();
        }

        void OnEnable()
        {
            // Plain assignment replaces any handler set earlier on these components.
            webCameraTexture.OnCameraPlaying = OnCameraPlaying;

            aim.OnEnterTarget = OnEnterTarget;
            aim.OnExitTarget = OnExitTarget;
            aim.OnUpdateTarget = OnUpdateTarget;

            useButton.OnStartPress = OnStartPressButton;
            useButton.OnEndPress = OnEndPressButton;
        }

        private void OnUpdateTarget(GameMarkerBase gameMarkerBase)
        {
            UpdateInfoBubble(gameMarkerBase);
        }

        private void OnCameraPlaying(bool isWebCameraPlay)
        {
            buttonSwitchArGround.gameObject.SetActive(isWebCameraPlay);
            if(!isWebCameraPlay)
            {
                // The false argument is ShowGround's force flag, so with no camera feed this call
                // displays the virtual ground.
                arGroundSwitch.ShowGround(false);
            }
        }

        void OnDisable()
        {
            aim.OnEnterTarget = null;
            aim.OnExitTarget = null;

            useButton.OnStartPress = null;
            useButton.OnEndPress = null;
        }

        private void OnStartPressButton()
        {
            if (aim.target != null)
            {
                if (CheckActionDistance(aim.target))
                {
                    // A capture starts only when none is running and the target can be captured. A
                    // press during a running capture, or on a target that cannot be captured,
                    // takes the attack branch, which also stops any capture in progress.
                    if (!cartureProgress.isStartProgress && aim.target.IsCanCarture)
                    {
                        cartureProgress.StartCapture();
                        // The handler is set after StartCapture and replaces any earlier one. It
                        // runs from CaptureProgress.Update when the fill reaches 1 and checks
                        // distance and capturability again against whatever aim.target holds at
                        // that moment, since the player may have moved during the fill.
                        cartureProgress.OnEndFill = () =>
                        {
                            if (CheckActionDistance(aim.target))
                            {
                                if (aim.target.IsCanCarture)
                                {
                                    aim.target.OnCapture();
                                }
                            }
                            // The capture is stopped after completion whether or not OnCapture
                            // actually ran.
                            cartureProgress.StopCarture();
                        };
                    }
                    else
                    {
                        if (aim.target != null && CheckActionDistance(aim.target))
                        {
                            if (aim.target.IsCanAttack)
                            {
                                aim.target.OnAttack();
                            }
                        }
                        cartureProgress.StopCarture();
                    }
                }
            }
        }

        private void OnEndPressButton()
        {
        }

        private void EnableFlashButtonUse(bool isEnable)
        {
            flashImage.enabled = isEnable;
        }

        private void OnExitTarget(GameMarkerBase gameMarkerBase)
        {
            // Leaving a target cancels any capture in progress, so a capture cannot complete on a
            // marker that is no longer aimed at.
            gameMarkerBase.OnAimExit();
            cartureProgress.StopCarture();
            infoBubble.Hide();
            currentTarget = null;
        }

        private void OnEnterTarget(GameMarkerBase gameMarkerBase)
        {
            // currentTarget is set before ShowText because the text is read from it.
            currentTarget = gameMarkerBase;
            gameMarkerBase.OnAimEnter();
            LaunchLearningEnterAimToMarker(gameMarkerBase);
            infoBubble.ShowText(currentTarget.GetInfo());
        }

        private void UpdateInfoBubble(GameMarkerBase gameMarkerBase)
        {
            // Only the reference is stored here; the bubble text is refreshed by the 0.3 s timer
            // in Update.
            currentTarget = gameMarkerBase;
        }

        private void LaunchLearningEnterAimToMarker(GameMarkerBase gameMarkerBase)
        {
        }

        /// <summary>
        /// True only when GPS gives a location and the distance in km is at most MinDistanceAction,
        /// so a MinDistanceAction of 0.05 means 50 m. Without GPS every action is out of range.
        /// </summary>
        public bool CheckActionDistance(GameMarkerBase marker)
        {
            MapCoordinates playerPosition = new MapCoordinates();
            var isGpsEnable = AccessController<PositionGPSController>.instance.GetLocation(ref playerPosition);
            if (isGpsEnable)
            {
                var distance = Map3d.Utils.MapUtils.DistanceBetweenPointsKm(playerPosition, marker.GetPosition());
                return distance <= marker.MinDistanceAction;
            }
            return false;
        }

        public void OnSwitchGroundSkybox()
        {
            arGroundSwitch.OnSwitchGroundSkybox();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            mapMarkers.isArMode = true;

            // The rotation is saved on entering AR so that Hide can put the markers back.
            defaultRotation = mapMarkers.transform.rotation;
            mapMarkers.UpdateObjectsToMap();
            if (!learningFirstEnterToAr.CheckIsPlayed())
            {
                // The first-entry tutorial starts at step 0 only if it has not been played before.
                learningFirstEnterToAr.StartSteps(0,0);
            }
        }

        public void Hide()
        {
            // Going through the switch also saves isEnableArGround as false, so leaving AR stores
            // the ground as off.
            arGroundSwitch.HideGround();
            gameObject.SetActive(false);
            mapMarkers.isArMode = false;
            mapMarkers.transform.rotation = defaultRotation;
            mapMarkers.UpdateObjectsToMap();
        }

        /// <summary>
        /// The timer starts at 0 and the test is strictly below zero, so the first refresh happens
        /// on the second frame and then about every 0.3 s.
        /// </summary>
        float timeUpdate = 0;
        GameMarkerBase currentTarget;
        void Update()
        {
            if (timeUpdate < 0)
            {
                timeUpdate = 0.3f;

                if (currentTarget != null)
                {
                    infoBubble.ShowText(currentTarget.GetInfo());
                }

                if (aim.target != null)
                {
                    this.EnableFlashButtonUse(CheckActionDistance(aim.target));
                }
                else
                {
                    this.EnableFlashButtonUse(false);
                }
            }
            timeUpdate -= Time.deltaTime;

            // This runs every frame rather than on the timer, so the aim's scale follows range
            // changes without delay.
            if(aim.target != null)
            {
                aim.isCanUsing = CheckActionDistance(aim.target);
            }
            else
            {
                aim.isCanUsing = false;
            }
        }
    }
}
