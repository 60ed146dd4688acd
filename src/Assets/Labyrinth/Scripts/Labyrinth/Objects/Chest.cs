/*
 * A labyrinth chest whose state comes from ChestData. SetInfo compares the incoming data with the
 * previous data to decide whether to play the opening animation. On the first call it only calls
 * ChangeValue(1f), and only if the chest is already open. LockSet and CloseSet change single
 * fields of the stored data, so SetInfo must run first. OnUsingObject sends a locked chest to the
 * player's unlock window and an unopened one to the player's open request.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using static ServerTypes;
using UnityEngine;

namespace Assets.Labyrinth.Scripts.Labyrinth.Objects
{

    public class Chest : LabyrinthObject
    {
        public override LabyrinthObject.Type typeObject { get { return LabyrinthObject.Type.Chest; } }
        public ChestData dataChest { get; private set; }


        public AnimationToTime animationOpenChest;

        /// <summary>
        /// Returns false before any data has been set.
        /// </summary>
        public bool IsOpen()
        {
            if (dataChest!=null)
            {
                return dataChest.opened;
            }
            return false;
        }


        /// <summary>
        /// A null argument leaves the lock state unchanged. A value needs dataChest to be set
        /// already.
        /// </summary>
        public void LockSet(bool? locked)
        {
            if (locked!=null)
            {
                dataChest.locked = locked.Value;
            }
        }
        /// <summary>
        /// A null argument is ignored. Only true plays the opening animation; false just records
        /// the chest as closed.
        /// </summary>
        public void CloseSet(bool? opened)
        {
            if (opened!=null)
            {
                dataChest.opened = opened.Value;
                if (dataChest.opened)
                {
                    OnOpenChestAnimation();
                }
            }
        }

        void Update()
        {

        }

        public void SetInfo(ChestData dataChest)
        {
            if (this.dataChest!=null)
            {
                // Opening takes priority: if one update both unlocks and opens the chest, only the
                // opening animation plays.
                if (!this.dataChest.opened && dataChest.opened)
                {
                    OnOpenChestAnimation();
                }
                else if (this.dataChest.locked && !dataChest.locked)
                {
                    OnUnlockChestAnimation();
                }
            }
            else
            {
                if (dataChest.opened)
                {
                    // On the first data, an already open chest calls ChangeValue(1f) instead of
                    // starting the PlayToTime coroutine.
                    animationOpenChest.ChangeValue(1f);
                }
            }
            this.dataChest = dataChest;
        }

        public void OnUnlockChestAnimation()
        {
        }
        public void OnOpenChestAnimation()
        {
            // The coroutine runs on this component, so it stops if the GameObject is deactivated.
            StartCoroutine(animationOpenChest.PlayToTime(0.5f));
        }

        /// <summary>
        /// The chest is usable when there is no character info or while it is locked, and unusable
        /// only when unlocked and opened. It reads dataChest whenever the argument is not null.
        /// </summary>
        public override bool IsCanUse(CharInfo currentPlayerCharacterInfo)
        {
            if (currentPlayerCharacterInfo == null)
            {
                return true;
            }
            if (dataChest.locked)
            {
                return true;
            }
            if (dataChest.opened)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An unlocked, opened chest does nothing.
        /// </summary>
        public override void OnUsingObject(LabyrinthPlayer player)
        {
            if (dataChest.locked)
            {
                player.OnShowWindowUnlock(this);
            }
            else if(!dataChest.opened)
            {
                player.OnChestOpen(dataChest.id);
            }
        }
    }
}
