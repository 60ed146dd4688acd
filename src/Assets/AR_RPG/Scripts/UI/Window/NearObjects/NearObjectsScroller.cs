/*
 * Keeps a pooled scroll list of nearby places or stashes, chosen by filterObjectsType. Items are
 * held both in the base itemsList and in dictItemsInScroller, keyed by object id. Every
 * delayUpdateList seconds, or each frame while the view scrolls with positive y velocity, the ids
 * in the chosen GlobalGameInfo dictionary are read. Missing items are created and each existing
 * item is updated with the player's GPS location. Items whose CustomUpdate returns false go back
 * to the pool. selectId holds the tracked id so that items created later come up highlighted.
 */
using System;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Utils;

namespace Assets.AR_RPG.Scripts.UI.Window.NearObjects
{
    public class NearObjectsScroller : ScrollerBase<NearObjectItem>
    {
        public float delayUpdateList = 0.5f;
        public NearObjectsButtonFilterSwitch.ButtonType filterObjectsType;

        /// <summary>
        /// Reports the selected item's distance in metres on each refresh while that item is in the
        /// list.
        /// </summary>
        public Action<int> OnUpdateDistanceM;

        Dictionary<long, NearObjectItem> dictItemsInScroller = new Dictionary<long, NearObjectItem>();

        public RectMask2D rectShow;
        public ScrollRect scrollRect;

        [HideInInspector]
        public long selectId;

        private long[] ids;
        private float currentTime;
        private List<long> listItemsIds = new List<long>();

        /// <summary>
        /// Rebuilds from scratch so items of the old type cannot linger. Zeroing currentTime forces
        /// another refresh on the next CustomUpdate.
        /// </summary>
        public void OnSwitchFilterByType(NearObjectsButtonFilterSwitch.ButtonType buttonType)
        {
            filterObjectsType = buttonType;
            RemoveAllItems();
            UpdateItems(true);
            SortByDistance();
            currentTime = 0;
            Debug.Log(buttonType);
        }

        /// <summary>
        /// Orders items nearest first by sibling index, with equal distances keeping no defined
        /// order. Within this class it runs only on a filter switch, so later distance changes do
        /// not reorder the list.
        /// </summary>
        public void SortByDistance()
        {
            var sortList = dictItemsInScroller.Values.ToList();
            sortList.Sort((x1, x2) =>
            {
                if (x1.distance > x2.distance)
                {
                    return 1;
                }
                else if (x1.distance < x2.distance)
                {
                    return -1;
                }
                return 0;
            });
            for (int i = 0; i < sortList.Count; i++)
            {
                sortList[i].transform.SetSiblingIndex(i);
            }
        }

        private void CreateNewItemsIfNeed(bool all)
        {
            Debug.Log(GlobalGameInfo.trackedObjectId);
            if (filterObjectsType == NearObjectsButtonFilterSwitch.ButtonType.PowerPlace)
            {
                // Appends, so UpdateItems must clear listItemsIds first or ids would pile up on
                // every refresh.
                listItemsIds.AddRange(GlobalGameInfo.dictPlaceInfo.Keys);
            }
            else
            {
                listItemsIds.AddRange(GlobalGameInfo.dictStashInfo.Keys);
            }

            for (int i = 0; i < listItemsIds.Count; i++)
            {
                NearObjectItem item = null;
                // Existing items are kept; only ids without an item get one from the pool.
                if (!dictItemsInScroller.TryGetValue(listItemsIds[i], out item))
                {
                    var nearObjectsItem = CreateScrollItem();
                    nearObjectsItem.SetInfo(listItemsIds[i]);
                    nearObjectsItem.OnPressItem = OnPressItem;
                    dictItemsInScroller.Add(nearObjectsItem.objectId, nearObjectsItem);
                    // A newly created item for the tracked object shows as selected straight away.
                    nearObjectsItem.SetSelect(listItemsIds[i] == selectId);
                }
            }
        }

        private void UpdateOldItemsIfNeed(bool all)
        {
            var playerLocation = new MapCoordinates();
            AccessController<PositionGPSController>.instance.GetLocation(ref playerLocation);

            // Used to test which items are inside the visible viewport, so that only those are
            // treated as visible.
            var scrollRectWorld = GetWorldRect(rectShow.rectTransform, rectShow.rectTransform.localScale);
            // Copied because RemoveItem changes itemsList during the loop.
            var listItems = itemsList.ToArray();
            for (int i = 0; i < listItems.Length; i++)
            {
                var item = listItems[i];
                var itemRectWorld = GetWorldRect(item.rectTransform, item.rectTransform.localScale);
                var overla = itemRectWorld.Overlaps(scrollRectWorld, true);
                // A full update treats every item as visible regardless of scroll position.
                if (all) overla = true;
                if (!item.CustomUpdate(playerLocation, overla))
                {
                    RemoveItem(item);
                }
                else
                {
                    if (item.objectId == selectId && OnUpdateDistanceM != null)
                    {
                        OnUpdateDistanceM(item.distance);
                    }
                }
            }
        }

        /// <summary>
        /// Creation runs before the update so new items get a distance in the same pass.
        /// </summary>
        private void UpdateItems(bool all)
        {
            listItemsIds.Clear();
            CreateNewItemsIfNeed(all);
            UpdateOldItemsIfNeed(all);
        }

        private Rect GetWorldRect(RectTransform rt, Vector2 scale)
        {
            // Convert the rectangle to world corners and grab the bottom left
            Vector3[] corners = new Vector3[4];
            // Unity fills corners as bottom-left, top-left, top-right, bottom-right. Index 0 and
            // index 2 therefore span the rectangle.
            rt.GetWorldCorners(corners);
            Vector3 bottomLeft = corners[0];

            Vector2 size = new Vector2(corners[2].x - bottomLeft.x, corners[2].y - bottomLeft.y);

            return new Rect(bottomLeft, size);
        }

        void RemoveAllItems()
        {
            var listItems = itemsList.ToArray();
            for (int i = 0; i < listItems.Length; i++)
            {
                RemoveItem(listItems[i]);
            }
            itemsList.Clear();
        }

        /// <summary>
        /// Removes the item from both collections before pooling so later lookups by id cannot find
        /// a recycled object.
        /// </summary>
        void RemoveItem(NearObjectItem item)
        {
            dictItemsInScroller.Remove(item.objectId);
            itemsList.Remove(item);
            item.gameObject.SetActive(false);
            item.ResetItem();
            poolObjects.ReturnObject(item.transform, isDestroyByReturn);
        }

        protected override void CustomUpdate()
        {
            currentTime -= Time.deltaTime;
            // Positive y scroll velocity refreshes every frame so items moving into view get
            // updated.
            if (currentTime <= 0 || scrollRect.velocity.y > 0)
            {
                currentTime = delayUpdateList;
                UpdateItems(false);
            }
        }

        /// <summary>
        /// Only clears the highlights; selectId is kept.
        /// </summary>
        public void UnselectAllItems()
        {
            var listItems = itemsList.ToArray();
            for (int i = 0; i < listItems.Length; i++)
            {
                listItems[i].SetSelect(false);
            }
        }

        /// <summary>
        /// Stored as well as applied, so items created later pick up the highlight.
        /// </summary>
        public void SetSelectId(long selectId)
        {
            this.selectId = selectId;
            var listItems = itemsList.ToArray();
            for (int i = 0; i < listItems.Length; i++)
            {
                listItems[i].SetSelect(listItems[i].objectId == selectId);
            }
        }

        /// <summary>
        /// Returns the first highlighted item found, or -1 when none is highlighted.
        /// </summary>
        public long GetIdSelectItem()
        {
            var listItems = dictItemsInScroller.Values.ToArray();
            for (int i = 0; i < listItems.Length; i++)
            {
                if (listItems[i].IsSelect())
                {
                    return listItems[i].objectId;
                }
            }
            return -1;
        }

        /// <summary>
        /// Ids not currently in the list give false.
        /// </summary>
        public bool IsCanUseObject(long id)
        {
            NearObjectItem item = null;
            if (dictItemsInScroller.TryGetValue(id, out item))
            {
                return item.IsCanUse();
            }
            return false;
        }

        /// <summary>
        /// Only interactability changes; the other items stay visible.
        /// </summary>
        public void HideAllWithoutId(long objectId)
        {
            var items = dictItemsInScroller.Values.ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].canvasGroup.interactable = items[i].objectId == objectId;
            }
        }

        public void EnableAll()
        {
            var items = dictItemsInScroller.Values.ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].canvasGroup.interactable = true;
            }
        }
    }
}
