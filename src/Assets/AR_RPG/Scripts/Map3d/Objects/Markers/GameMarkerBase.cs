/*
 * Base for interactive map markers. Press, attack and capture are reported through the three
 * Action fields, and each is raised only when a handler is set. Subclasses override the capability
 * flags, action distance and AR view distance; the defaults allow no capture or attack and put no
 * distance limit on actions. In AR mode visibility depends only on distanceToPlayerKm; otherwise
 * it falls back to the map bounds test. SwitchAr runs ToggleSwitchAir only on the first call or
 * when the mode changes.
 */
using System;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.NewMap;
using UnityEngine;
using Character = Assets.AR_RPG.Scripts.Map3d.Objects.Character.CharacterModel;
using System.Text;


namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
    public class GameMarkerBase : MarkerMapBase
    {
        public MapMarkers mapMarkers { get; set; }
        
        public Action<GameMarkerBase> OnCaptureMarker;
        public Action<GameMarkerBase> OnAttackMarker;
        public Action<GameMarkerBase> OnPressMarker;

        public enum Type
        {
            PowerPlace,
            Stash,
            OtherPlayer,
            None,
        }

        /// <summary>
        /// Defaults to OtherPlayer unless a subclass overrides it.
        /// </summary>
        public virtual Type typeObject
        {
            get { return Type.OtherPlayer; }
        }

        public Character.CharacterModel model;

        public virtual bool IsCanCarture
        {
            get { return false; }
        }

        public virtual bool IsCanAttack
        {
            get { return false; }
        }

        /// <summary>
        /// Kilometres to the player. It is not set in this class and is read for AR visibility and
        /// the distance text.
        /// </summary>
        public double distanceToPlayerKm;

        public virtual float MinDistanceAction
        {
            get { return float.MaxValue; }
        }

        public virtual float MinDistanceViewArKm
        {
            get { return GlobalValues.maxViewInArKm; }
        }

        public virtual void OnPressMarkerEvent()
        {
            if (OnPressMarker != null)
            {
                OnPressMarker(this);
            }
        }

        public virtual void OnAfterCreate()
        {
        }

        public virtual void OnAimEnter()
        {
        }

        public virtual void OnAimExit()
        {
        }


        public override void CheckIsView()
        {
            if (isArMode.HasValue && isArMode.Value)
            {
                visible = distanceToPlayerKm < MinDistanceViewArKm;
            }
            else
            {
                base.CheckIsView();
            }
        }

        public virtual void OnAttack()
        {
            if (OnAttackMarker != null)
            {
                OnAttackMarker(this);
            }
        }

        public virtual void OnCapture()
        {
            if (OnCaptureMarker != null)
            {
                OnCaptureMarker(this);
            }
        }

        public void SwitchAr(bool isAr)
        {
            // A null isArMode counts as a change, so the first call always applies the mode.
            if (!isArMode.HasValue || (isArMode.HasValue && isArMode.Value != isAr))
            {
                isArMode = isAr;
                ToggleSwitchAir(isAr);
            }
        }

        public virtual void ToggleSwitchAir(bool isAr)
        {
        }

        public virtual void UpdateInfo()
        {
        }

        /// <summary>
        /// Converts kilometres to whole metres capped at 999; for example, 0.25 km gives 250 m and
        /// 1.5 km gives 999 m. Beyond MinDistanceAction the line is grey and preceded by the
        /// localized too-far text.
        /// </summary>
        protected virtual StringBuilder AddDistanceStrings(StringBuilder bulder)
        {
            var dist = (int) (distanceToPlayerKm*1000);

            if (dist > 999)
                dist = 999;

            if (distanceToPlayerKm > MinDistanceAction)
            {
                bulder.Append("\n<color=#808080ff>" + Localization.Localization.GetCommon("aim_too_far") + "</color>");
                bulder.Append("<color=#808080ff>\n" + dist + " m" + "</color>");
            }
            else
            {
                bulder.Append("\n" + dist + " m");
            }

            return bulder;
        }

        public virtual string GetInfo()
        {
            return name;
        }

        public virtual void ResetByPool()
        {
        }

        public virtual CollisionTransparency GetCollisionTransparency()
        {
            return null;
        }
    }
}
