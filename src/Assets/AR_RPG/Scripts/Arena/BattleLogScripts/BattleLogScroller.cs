/*
 * Shows the battle log as a column of rows that shifts as each batch of entries arrives. AddItems
 * animates the existing rows by the batch size and fades out the rows pushed past maxItems. It
 * waits for the remaining rows to stop, then creates the new rows at the freed slots. The isMoving
 * flag and pendingBatches make batches that arrive mid-move wait and run one at a time in arrival
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static ServerTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena.BattleLogScripts
{
    public class BattleLogScroller : MonoBehaviour
    {
        public List<BattleLogScrollerItem> itemsInScroller = new List<BattleLogScrollerItem>();
        public bool isUpDown;
        public Transform rootItem;
        public Transform itemPrefab;
        public int maxItems;

        private int id;
        private bool isMoving;
        private readonly Queue<BattleItemInfo[]> pendingBatches = new Queue<BattleItemInfo[]>();

        public class BattleItemInfo
        {
            public string imageFullUrl;
            public int damageCount;
            public ActionType actionType;
            /// <summary>
            /// BattleLogScrollerItem.SetInfo fills this in, so PlayAfter reveals that row's icon or
            /// damage label later.
            /// </summary>
            public Action OnShowFrontItem;
            public bool isPlayer;
            public int slotThing = -1;
            /// <summary>
            /// When true, the row shows its icon at creation instead of waiting for PlayAfter.
            /// </summary>
            public bool isPlayAfterNow;

            public void PlayAfter()
            {
                if (OnShowFrontItem != null)
                    OnShowFrontItem.Invoke();
            }
        }

        public enum ActionType
        {
            Damage,
            Dodge,
            Miss,
            Shield,
            Fail,
            Win,
            Lose,
            Reflection,
            Poisoning,
            Regen,
        }

        public void AddItems(BattleItemInfo[] items)
        {
            if (isMoving)
            {
                pendingBatches.Enqueue(items);
                return;
            }
            isMoving = true;
            // Reversed so that the batch's last entry ends up at offset 0, nearest the root.
            // Example: batch [A,B,C] puts C at 0, B at 1 and A at 2.
            items = items.Reverse().ToArray();

            // New rows are created only after the shift, then the next queued batch starts. With
            // an empty list, the coroutine finishes without yielding, and this callback runs
            // before AddItems returns.
            StartCoroutine(StartMoveItems(items.Length, () => { AddItemAfterMove(items); StartNextBatch(); }));
        }

        private void StartNextBatch()
        {
            // Cleared before dequeuing; otherwise AddItems would put the batch straight back into
            // the queue.
            isMoving = false;
            if (pendingBatches.Count > 0)
                AddItems(pendingBatches.Dequeue());
        }

        /// <summary>
        /// Coroutines stop while the object is inactive, so the running move never calls back; on
        /// enable the waiting batches are started again.
        /// </summary>
        private void OnEnable()
        {
            StartNextBatch();
        }

        private void AddItemAfterMove(BattleItemInfo[] items)
        {
            // Runs from last to first, so itemsInScroller gains rows oldest-first and the newest
            // row is appended last.
            for (int i = items.Length - 1; i >= 0; i--)
            {
                var item = BattleLogScrollerItem.CreateItem(itemPrefab, rootItem);
                item.SetInfo(items[i], isUpDown);
                item.SetStartOffsetIndex(i);
                // Names come from a running counter that only increases, so every row gets a
                // distinct name.
                item.name = (++id).ToString();
                itemsInScroller.Add(item);
            }
        }

        private IEnumerator StartMoveItems(int countPositions, Action OnEndMoveItems)
        {
            var items = itemsInScroller.ToArray();
            // Reversed so that index 0 is the newest row.
            items = items.Reverse().ToArray();

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];

                // Rows past the slots still free after the shift fade out and leave the list.
                // Example: maxItems 5 and a batch of 2 keep indices 0–2, remove index 3 onward,
                // and leave 5 rows after the insert.
                if (i > maxItems - 1 - countPositions)
                {
                    item.StartMoveDown(countPositions, 0.2f, true);
                    itemsInScroller.Remove(item);
                }
                else
                {
                    item.StartMoveDown(countPositions, 0.2f);
                }
            }

            // Waits only for rows still in the list; rows being removed finish their fade on their
            // own.
            while (itemsInScroller.Any(x => !x.isEndMove))
            {
                yield return null;
            }

            if (OnEndMoveItems != null)
                OnEndMoveItems();
        }
    }
}
