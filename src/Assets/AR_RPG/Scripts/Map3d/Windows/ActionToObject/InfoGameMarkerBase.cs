/*
 * Base class for the per-object-type handlers that WindowActionToObject drives. SetInfo binds the
 * window and the object id and then calls StartUpdate, so overrides of StartUpdate can already use
 * the window. The other virtual hooks are empty by default; the window calls them on its delayed
 * timer, every frame, and on button press and release.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.UI.ScrollItems;

using Assets.AR_RPG.Scripts.Utils;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject
{
    public class InfoGameMarkerBase
    {
        protected long objectId;
        protected WindowActionToObject windowActionToObject;

        public virtual void SetInfo(WindowActionToObject windowActionToObject, long objectId)
        {
            this.objectId = objectId;
            this.windowActionToObject = windowActionToObject;
            StartUpdate();
        }

        protected virtual void StartUpdate()
        {
        }

        public virtual void CustomUpdateDelay()
        {
        }

        public virtual void CustomUpdateEvetFrame()
        {
        }

        public virtual void OnStartPress()
        {
        }

        public virtual void OnEndPress()
        {
        }
    }
}
