/*
 * Modal window that wraps NearObjectsScroller and its filter switcher. It forwards item presses
 * outward as object ids through OnPressItem and passes selection and interactability calls through
 * to the scroller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.UI.Window.NearObjects
{
	public class WindowNearObjects : ModalWindowBase
	{
		public Action OnClose;
		public Action<long> OnPressItem;

		public NearObjectsScroller nearObjectsScroller;
		public NearObjectsSwitcherFilterList nearObjectsSwitcherFilterList;

		/// <summary>
		/// The callbacks are wired before the first filter is applied. Applying PowerPlace opens
		/// the list on places.
		/// </summary>
		void Awake()
		{
			nearObjectsScroller.OnPressItemInScroller = OnPressItemInScroller;
			nearObjectsSwitcherFilterList.OnFilterByType = OnFilterByType;
			OnFilterByType(NearObjectsButtonFilterSwitch.ButtonType.PowerPlace);
		}

		public long GetIdSelectItem()
		{
			return nearObjectsScroller.GetIdSelectItem();
		}

		void OnFilterByType(NearObjectsButtonFilterSwitch.ButtonType buttonType)
		{
			nearObjectsScroller.OnSwitchFilterByType(buttonType);
		}

		/// <summary>
		/// Only the id leaves the window; listeners never receive the item itself.
		/// </summary>
		void OnPressItemInScroller(NearObjectItem nearObjectItem)
		{
			if (OnPressItem != null)
			{
				OnPressItem(nearObjectItem.objectId);
			}
		}

		public void SetSelectId(long selectId)
		{
			nearObjectsScroller.SetSelectId(selectId);
		}

		public bool IsCanUseObject(long selectId)
		{
			return nearObjectsScroller.IsCanUseObject(selectId);
		}


		/// <summary>
		/// The base close runs before OnClose listeners are told.
		/// </summary>
		public override void OnPressClose()
		{
			base.OnPressClose();
			if(OnClose != null)
			{
				OnClose();
			}
		}
        public void ShowWindow()
        {
            UnityAnalytics.SendStringEvent("show_window_near_objects");
            Show();
        }
        public void HideAllWithoutId(long objectId)
		{
			nearObjectsScroller.HideAllWithoutId(objectId);
		}
		public void EnableAll()
		{
			nearObjectsScroller.EnableAll();
		}
	}
}
