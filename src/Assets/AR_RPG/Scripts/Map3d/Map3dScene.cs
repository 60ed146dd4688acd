/*
 * Switches between the 3D map and the AR view and routes map marker actions to their handlers.
 * Start wires the marker callbacks and opens in map mode. ShowAR and ShowMap each run a zoom
 * animation and a GUI animation in parallel. The map/AR swap happens in the GUI animation's
 * completion callback, not when the zoom ends. ShowMap also blocks UI input until its transition
 * completes.
 */
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Map3d.Gps;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.AR_RPG.Scripts.Map3d
{
    public class Map3dScene : MonoBehaviour
    {
        public Map3d map3d;
        public MapMarkers mapMarkers;
        public ArComponent arComponent;
        public DayNightSwitcher dayNightSwitcher;
        public WindowActionToObject windowActionToObject;
        public WindowSuccessActionObject windowSuccessActionObject;
        public AttacksHandler attacksHandler;
        public ActionToObjectHandler actionToObjectHandler;
        public CameraControlGesture cameraControl;
        public Transform arGuiRoot;
        public Transform arAimRoot;
        public EventSystem eventSystem;
        [Header("Animations gui")] public AnimationToTimeMassive animatioMapZoom;
        public Map3dGuiAnimator map3dGuiAnimator;

        private void Start()
        {
            // The press handler is added with +=, while the capture and attack handlers are
            // assigned and replace any earlier one.
            mapMarkers.OnPressMarkerAction += OnPressMarkerAction;
            mapMarkers.OnCaptureMarkerAction = OnCaptureMarkerAction;
            mapMarkers.OnAttackMarkerAction = OnAttackMarkerAction;
            map3d.Show();
            arComponent.Hide();
        }

        /// <summary>
        /// Fills a reply with 10 gold and ten entries of two items each, then shows it in the
        /// success window without any server call.
        /// </summary>
        private void DebugInfo()
        {
            var reply = new Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut.Reply();
            reply.gold = 10;
            var listItems = new System.Collections.Generic.List<Assets.NetworkApi.Scripts.Api.Commands.Game.ItemThing>();
            for (var i = 0; i < 10; i++)
            {
                var item = new Assets.NetworkApi.Scripts.Api.Commands.Game.ItemThing();
                item.itemId = "hunter_blade";
                item.count = 2;
                listItems.Add(item);
            }

            reply.items = listItems.ToArray();
            windowSuccessActionObject.ShowCacheSuccess(reply, null);
        }

        private void OnAttackMarkerAction(GameMarkerBase gameMarkerBase)
        {
            attacksHandler.PlayerAttackToOtherPlayer(gameMarkerBase.objectId);
        }

        private void OnCaptureMarkerAction(GameMarkerBase mapMarkerBase)
        {
            actionToObjectHandler.OnCaptureMarkerAction(mapMarkerBase);
        }

        private void OnPressMarkerAction(GameMarkerBase mapMarkerBase)
        {
            windowActionToObject.ShowWindowStart(mapMarkerBase);
        }

        public void ShowAR()
        {
            // The zoom animation's lower bound is taken from the camera control's maxValue before
            // it plays for 0.6 seconds.
            animatioMapZoom.min = cameraControl.maxValue;
            arGuiRoot.gameObject.SetActive(true);
            StartCoroutine(animatioMapZoom.PlayToTime(.6f, null, false));
            // The swap to the AR component waits for the GUI hide animation rather than the zoom.
            StartCoroutine(map3dGuiAnimator.HideAllWithoutShareElementsEnumerator(() =>
            {
                map3d.Hide();
                arComponent.Show();
            }));
        }

        public void ShowMap()
        {
            // Disabled so taps cannot start other actions mid-transition; it is re-enabled in the
            // GUI callback below.
            eventSystem.enabled = false;
            // The AR GUI root is hidden only after the 0.5 second zoom coroutine has finished.
            StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, animatioMapZoom.PlayToTime(.5f, null, true),
                (Transform _) => arGuiRoot.gameObject.SetActive(false)));
            StartCoroutine(map3dGuiAnimator.ShowAllWithoutShareElementsEnumerator(() =>
            {
                arAimRoot.gameObject.SetActive(false);
                map3d.Show();
                arComponent.Hide();
                eventSystem.enabled = true;
                dayNightSwitcher.ReturnDefaultSkybox();
            }));
        }
    }
}
