/*
 * Builds scroll lists from pooled items. ScrollerItemBase is the pooled item that reports presses
 * through OnPressItem. ScrollerBase<T> lazily creates a PoolObjects on a new "Pool" GameObject. It
 * takes items from the pool, parents them under rootItems and records them in itemsList.
 * RemoveOldItems hides, resets and returns them all, then clears the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI.ScrollItems
{
    public abstract class ScrollerItemBase : MonoBehaviour
    {
        public Action<ScrollerItemBase> OnPressItem;

        public abstract void ResetItem();

        /// <summary>
        /// The pooled object must carry a component of type T.
        /// </summary>
        public static T CreateItem<T>(PoolObjects pool)
        {
            var objFormPool = pool.GetObject();
            T item = objFormPool.GetComponent<T>();

            return item;
        }

        public virtual void OnPressMy()
        {
            if (OnPressItem != null)
            {
                OnPressItem(this);
            }
        }


    }


    public class ScrollerBase<T> : MonoBehaviour
    where T : ScrollerItemBase
    {
        public Transform itemPrefab;

        public Transform rootItems;

        public int initPoolSize = 30;

        public List<T> itemsList = new List<T>(30);

        public Action<T> OnPressItemInScroller;

        public bool isDestroyByReturn;

        protected PoolObjects _poolObjects;
        /// <summary>
        /// Initialises the pool on demand, so access before Awake still works.
        /// </summary>
        protected PoolObjects poolObjects
        {
            get
            {
                InitPool();
                return _poolObjects;
            }
        }

        void Awake()
        {
            InitPool();
        }

        private void InitPool()
        {
            if (_poolObjects == null)
            {
                // The pool GameObject is created at the scene root, not under this scroller.
                var go = new GameObject("Pool");

                _poolObjects = go.AddComponent<PoolObjects>();
                _poolObjects.initPoolSize = initPoolSize;
                _poolObjects.prefab = itemPrefab;
                _poolObjects.rootPool = go.transform;
                _poolObjects.InitPool();
            }
        }

        protected void OnPressItem(ScrollerItemBase itemInScroll)
        {
            if (OnPressItemInScroller != null)
            {
                // Forwarded as T; an item of another type arrives as null.
                OnPressItemInScroller(itemInScroll as T);
            }
        }

        protected T CreateScrollItem()
        {
            T createdItem = ScrollerItemBase.CreateItem<T>(poolObjects);

            createdItem.transform.SetParent(rootItems);
            // Scale and position are reset after parenting, since the pooled object keeps values
            // from its earlier use.
            createdItem.transform.localScale = new Vector3(1f, 1f, 1f);
            createdItem.transform.localPosition = Vector3.zero;

            // Called after placement and before the item is added to itemsList.
            createdItem.ResetItem();

            itemsList.Add(createdItem);
            return createdItem;
        }

        protected void RemoveOldItems()
        {
            foreach (T item in itemsList)
            {
                item.gameObject.SetActive(false);
                item.ResetItem();
                // isDestroyByReturn is passed to the pool for each returned item.
                poolObjects.ReturnObject(item.transform,isDestroyByReturn);
            }

            itemsList.Clear();

            // Also hides every child of rootItems, including ones that are not in itemsList.
            rootItems.Cast<Transform>().ForEach(x =>
            {
                x.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Subclasses override CustomUpdate instead of declaring their own Update.
        /// </summary>
        void Update()
        {
            CustomUpdate();
        }
        protected virtual void CustomUpdate() { }
    }
}
