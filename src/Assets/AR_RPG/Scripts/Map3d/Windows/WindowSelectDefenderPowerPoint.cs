/*
 * Lists keepers for the player to choose, keeps one selection in the scroller, and passes the
 * selected keeper to OnSelectKeeper when attack is pressed. Awake wires the scroller's item-press
 * callback, so selection works only after Awake has run.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.Windows.DefenderScroller;
using Assets.AR_RPG.Scripts.UI.Window;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class WindowSelectDefenderPowerPoint : ModalWindowBase
    {
        public DefenderItemScroller scroller;
        public Action<DataFromApi.PlaceInfo.Keeper> OnSelectKeeper;

        public void ShowKeepers(DataFromApi.PlaceInfo.Keeper[] keepers)
        {
            scroller.SetInfo(keepers);
            Show();
        }

        void OnPressItemInScroller(DefenderItemScrollerItem defenderItemScrollerItem)
        {
            // Clears every item before selecting the one that was pressed.
            scroller.UnselectAllItems();
            scroller.SelectItem(defenderItemScrollerItem);
        }

        public void OnPressAttack()
        {
            if (OnSelectKeeper != null)
            {
                OnSelectKeeper(scroller.selectKeeper);
            }
        }

        void Awake()
        {
            scroller.OnPressItemInScroller = OnPressItemInScroller;
        }
    }
}
