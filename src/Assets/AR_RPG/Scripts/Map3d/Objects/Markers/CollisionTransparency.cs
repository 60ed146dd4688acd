/*
 * Makes a marker switch to transparent materials while another active marker stands close to it.
 * On each CustomUpdate it checks the player marker and then every marker from mapMarkers, stopping
 * at the first within minDisTransparency of rootTransparencyRadius. If none is close, transparency
 * is turned off. The property setter swaps material sets only when the state actually changes.
 */
using Assets.AR_RPG.Scripts.Map3d.SwitchMaterials;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
    public class CollisionTransparency : GameMarkerBase
    {
        [Header("CollisionTransparency")]
        public SwitchMaterialsToModel normalMaterials;
        public SwitchMaterialsToModel transparentMaterials;
        public Transform rootTransparencyRadius;
        public float minDisTransparency;
        private bool _isTransparency;

        public virtual bool isTransparency
        {
            get { return _isTransparency; }
            // Ignores repeated values, so the materials are switched once per change rather than
            // every frame.
            protected set
            {
                if (_isTransparency == value)
                {
                    return;
                }

                _isTransparency = value;

                if (_isTransparency)
                {
                    ShowTransparency();
                }
                else
                {
                    ShowNormal();
                }
            }
        }

        protected virtual void ShowNormal()
        {
            normalMaterials.OnSetMaterials();
        }

        protected virtual void ShowTransparency()
        {
            transparentMaterials.OnSetMaterials();
        }

        public override void CustomUpdate()
        {
            if (mapMarkers != null)
            {
                // The player marker is checked first; when it is near, the dictionary is not
                // scanned.
                if (CheckObject(mapMarkers.playerMarker))
                {
                    return;
                }

                var dict = mapMarkers.GetDictObjects();

                foreach (var instance in dict.Values)
                {
                    if (CheckObject(instance))
                    {
                        return;
                    }
                }

                isTransparency = false;
            }

            base.CustomUpdate();
        }

        /// <summary>
        /// Skips this marker itself, inactive markers, and the case where no radius root is set.
        /// For example, with minDisTransparency 2, a marker 1.5 units away turns transparency on
        /// and returns true.
        /// </summary>
        private bool CheckObject(GameMarkerBase mapObject)
        {
            if (mapObject.transform != transform && mapObject.gameObject.activeSelf && rootTransparencyRadius != null)
            {
                var dis = Vector3.Distance(mapObject.transform.position, rootTransparencyRadius.transform.position);

                if (dis < minDisTransparency)
                {
                    isTransparency = true;
                    return true;
                }
            }

            return false;
        }

        public override CollisionTransparency GetCollisionTransparency()
        {
            return this;
        }
    }
}
