/*
 * Picks the map marker under the screen centre once per frame and reports changes of target.
 * Update raycasts from the AR camera through the centre and collects the GameMarkerBase hits. It
 * then appends any marker whose transparency root is close enough to rootCenterCamera, prefers an
 * OtherPlayerMarker when more than one is found, and otherwise takes the first. A change of target
 * raises exit and then enter, and OnUpdateTarget fires on every frame a marker is aimed at. The
 * aim's own scale grows toward endSize while isCanUsing is set and shrinks back toward startSize
 * otherwise.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class AimComponent : MonoBehaviour
    {
        public MapMarkers mapMarkers;

        public Transform rootCenterCamera;
        public Camera arCamera;

        public GameMarkerBase target { get; private set; }

        public Action<GameMarkerBase> OnEnterTarget;
        public Action<GameMarkerBase> OnExitTarget;
        public Action<GameMarkerBase> OnUpdateTarget;

        public float distMod = 1;

        public float startSize;
        public float endSize;
        public float speedChangeSize = 0.5f;

        [HideInInspector]
        public bool isCanUsing = false;

        /// <summary>
        /// Reads only the x scale and writes it back to all three axes. With speedChangeSize 0.5
        /// and a 0.1 s frame the size moves by 0.05, clamped at endSize while growing and at
        /// startSize while shrinking.
        /// </summary>
        private void UpdateAimSize()
        {
            float currentSize = transform.localScale.x;
            if(isCanUsing)
            {
                currentSize += speedChangeSize * Time.deltaTime;
                if (currentSize > endSize)
                    currentSize = endSize;
            }
            else
            {
                currentSize -= speedChangeSize * Time.deltaTime;
                if (currentSize < startSize)
                    currentSize = startSize;
            }

            transform.localScale = new Vector3(currentSize, currentSize, currentSize);
        }

        void Update()
        {
            UpdateAimSize();

            Vector2 screenPosition = new Vector2(Screen.width*0.5f, Screen.height*0.5f);

            GameMarkerBase resultMarker = null;
            var markers = GetMarkerFromScreen(screenPosition);
            if(markers.Length > 0)
            {
                // Without another player in the list, the first entry wins: a raycast hit in the
                // order RaycastAll returns them, or the proximity marker when nothing was hit.
                resultMarker = markers.First();
                if (markers.Length > 1)
                {
                    foreach (var item in markers)
                    {
                        // The as-cast relies on UnityEngine.Object's bool conversion, so it is
                        // true only when the item is an OtherPlayerMarker and has not been
                        // destroyed.
                        if(item as OtherPlayerMarker)
                        {
                            resultMarker = item;
                            break;
                        }
                    }
                }
            }

            // Moving straight from one marker to another raises OnExitTarget for the old marker,
            // then OnEnterTarget for the new one.
            if (target != resultMarker)
            {
                if(target != null)
                {
                    OnExitTarget?.Invoke(target);
                }
                if(resultMarker != null)
                {
                    OnEnterTarget?.Invoke(resultMarker);
                }
                target = resultMarker;
            }

            // This also fires on the frame the target was entered, after OnEnterTarget.
            if(resultMarker != null)
            {
                OnUpdateTarget?.Invoke(resultMarker);

            }
        }

        /// <summary>
        /// Returns the raycast hits first and then at most one proximity marker, so the same marker
        /// can appear twice. An empty array means nothing is aimed at.
        /// </summary>
        public GameMarkerBase[] GetMarkerFromScreen(Vector2 screenPosition)
        {
            List<GameMarkerBase> markers = new List<GameMarkerBase>();

            Ray ray = arCamera.ScreenPointToRay(screenPosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            if (hits != null)
            {
                foreach (var item in hits)
                {
                    // Only colliders whose own GameObject carries a GameMarkerBase count; a
                    // collider on a child of the marker is skipped.
                    var gameMarkerBase = item.transform.GetComponent<GameMarkerBase>();
                    if (gameMarkerBase != null)
                    {
                        markers.Add(gameMarkerBase);
                    }
                }
            }

            GameMarkerBase resultMarker = GetMarkerIn();
            if(resultMarker != null)
            {
                markers.Add(resultMarker);
            }
            return markers.ToArray();
        }

        /// <summary>
        /// Returns the first marker, in dictionary order, whose transparency root lies strictly
        /// closer than minDisTransparency times distMod. With minDisTransparency 2 and distMod 1.5,
        /// for example, anything under 3 units qualifies.
        /// </summary>
        public GameMarkerBase GetMarkerIn()
        {
            var dict = mapMarkers.GetDictObjects();
            var values = dict.Values;
            foreach (var item in values)
            {
                // The implicit bool test skips markers without a transparency component, and
                // destroyed ones.
                var ct = item.GetCollisionTransparency();
                if (ct)
                {
                    var dis = Vector3.Distance(rootCenterCamera.position, ct.rootTransparencyRadius.position);
                    if (dis < ct.minDisTransparency * distMod)
                    {
                        return item;
                    }
                }
            }

            return null;
        }
    }
}
