/*
 * Narrows the near-objects window to its topmost entry and waits for the player to press it, with
 * vertical scrolling off meanwhile. Every frame the coroutine finds the entry with the lowest
 * sibling index, cuts a highlight hole over its select image and hides every other object. A
 * press, or an empty list, ends the step through OnPressObject. OnPressObject passes the id to
 * tsWaitDistanceObject and restores the window.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.UI.Window.NearObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSNearObjectShowFirstElement : TSShowInfoWindow
	{
		public WindowNearObjects       windowNearObjects;
		public NearObjectItem          itemInScroller;
		public NearObjectsController   nearObjectsController;
		public TSWaitDistanceObject    tsWaitDistanceObject;
		public ScrollRect              scroller;


		public override void EnterStep(TutorialSteps learningSteps)
		{
			nearObjectsController.OnPressObject = OnPressObject;
			scroller.vertical = false;
			base.EnterStep(learningSteps);
			learningSteps.learningGameInterface.HideAllButtons();
			StartCoroutine(UpdateShowItems());
		}


		private IEnumerator UpdateShowItems()
		{
			while (true)
			{
				var items = windowNearObjects.nearObjectsScroller.itemsList;

				if (items != null && items.Count > 0)
				{
					itemInScroller = null;

					// For sibling indices 3, 1 and 2, the entry at index 1 is kept.
					for (var i = 0; i < items.Count; i++)
					{
						if (itemInScroller == null)
						{
							itemInScroller = items[i];
						}
						else if (itemInScroller.transform.GetSiblingIndex() > items[i].transform.GetSiblingIndex())
						{
							itemInScroller = items[i];
						}
					}

					if (itemInScroller != null)
					{
						var rectTransform = itemInScroller.selectImage.rectTransform;
						var canvas = itemInScroller.selectImage.canvas;
						learningSteps.learningGameInterface.SetSelectShadowHole(rectTransform, canvas);
						windowNearObjects.HideAllWithoutId(itemInScroller.objectId);
					}
				}
				else
				{
					// A missing or empty list ends the step with id -1.
					OnPressObject(-1);
				}

				yield return null;
			}
		}


		public void ReturnPlay()
		{
			scroller.vertical = true;
			windowNearObjects.EnableAll();
		}


		private void OnPressObject(long id)
		{
			nearObjectsController.OnPressObject = null;
			learningSteps.learningGameInterface.Hide();

			windowNearObjects.OnPressClose();
			StopAllCoroutines();
			tsWaitDistanceObject.id = id;
			ReturnPlay();
			ExitStep();
		}
	}
}
