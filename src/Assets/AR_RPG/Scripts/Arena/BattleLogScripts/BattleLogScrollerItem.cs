/*
 * One row of the battle log. SetInfo stores the entry, loads its image, and sets the player or
 * enemy highlight. It also points the entry's OnShowFrontItem at this row, so the icon matching
 * the action type appears now or when PlayAfter is called. StartMoveDown slides the row by whole
 * row pitches and can fade and destroy it at the end. The scroller waits on isEndMove before
 * adding new rows. When isUpDown is set, movement goes toward lower y; otherwise toward higher y.
 */
using System;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena.BattleLogScripts
{
    public class BattleLogScrollerItem : MonoBehaviour
    {
        public Text damageCountText;
        public Transform damageLabel;

        public Transform dodgeImage;
        public Transform missImage;
        public Transform shieldImage;
        public Transform failImage;
        public Transform letalDamage;
        public Sprite poisonImage;
        public Sprite reflectionImage;
        public Sprite vampirRegen;

        public Transform itemWin;
        public Transform itemLose;

        public Transform enemyShine;
        public Transform playerShine;

        public Image itemImage;
        public CanvasGroup canvasGroup;

        public RectTransform rectTransform;

        /// <summary>
        /// False while a move is running, so BattleLogScroller can wait on it.
        /// </summary>
        public bool isEndMove { get; private set; }

        public BattleLogScroller.BattleItemInfo battleItemInfo { get; private set; }

        private bool isUpDown;
        private Action<Sprite, bool> actionLoad;
        /// <summary>
        /// Gap added to the row height to get one slot pitch. Example: a height of 80 gives 100
        /// units per slot.
        /// </summary>
        private const float offsetImages = 20f;

        public void StartMoveDown(int countPositions, float duration, bool endRemove = false)
        {
            // Reset before the coroutine starts, so a scroller check in the same frame sees the
            // move as in progress.
            isEndMove = false;
            var startAnchoredPosition = rectTransform.anchoredPosition;

            var size = rectTransform.sizeDelta;
            var offset = size.y + offsetImages;

            // Example: a pitch of 100 and countPositions 2 give a travel of 200 units.
            offset *= countPositions;

            // Each progress value scales the full offset from the starting position captured
            // above, so the row does not drift across steps.
            StartCoroutine(CoroutinesHalpers.ChageFloatToTime2(this, duration, false, (value) =>
            {
                if (isUpDown)
                    rectTransform.anchoredPosition = new Vector2(
                        startAnchoredPosition.x, startAnchoredPosition.y - offset * value);
                else
                    rectTransform.anchoredPosition = new Vector2(
                        startAnchoredPosition.x, startAnchoredPosition.y + offset * value);

                // Rows being removed also fade in step with the movement.
                if(endRemove)
                    canvasGroup.alpha = 1 - value;
            }, () =>
            {
                isEndMove = true;

                if (endRemove)
                {
                    // Deactivated first so the row disappears at once, because Unity delays
                    // Destroy until the end of the frame.
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                }
            }));
        }

        public static BattleLogScrollerItem CreateItem(Transform prefab, Transform root)
        {
            var transform = Instantiate(prefab);

            // Setting parent this way keeps the world transform, so scale and local position are
            // reset right after to start the row at the root's origin.
            transform.parent = root;
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localPosition = new Vector3(0f, 0f, 0f);
            // The clone is forced active whatever the prefab's own active state is.
            transform.gameObject.SetActive(true);
            var battleLogScrollerItem = transform.GetComponent<BattleLogScrollerItem>();

            return battleLogScrollerItem;
        }

        /// <summary>
        /// Shifts by whole slots from the current position. After CreateItem the row sits at the
        /// origin, so index 2 places it two pitches away.
        /// </summary>
        public void SetStartOffsetIndex(int indexOffset)
        {
            var size = rectTransform.sizeDelta;
            var offset = size.y + offsetImages;

            var anchoredPosition = rectTransform.anchoredPosition;

            if (isUpDown)
                rectTransform.anchoredPosition = new Vector2(
                    anchoredPosition.x, anchoredPosition.y - offset * indexOffset);
            else
                rectTransform.anchoredPosition = new Vector2(
                    anchoredPosition.x, anchoredPosition.y + offset * indexOffset);
        }

        public void SetInfo(BattleLogScroller.BattleItemInfo battleItemInfo, bool isUpDown = false)
        {
            this.battleItemInfo = battleItemInfo;
            this.isUpDown = isUpDown;
            // Overwrites any earlier handler, so PlayAfter on this entry reaches this row.
            battleItemInfo.OnShowFrontItem = OnShowFrontItem;

            LoadImages();

            if (battleItemInfo.isPlayer)
            {
                enemyShine.gameObject.SetActive(false);
                playerShine.gameObject.SetActive(true);
            }
            else
            {
                enemyShine.gameObject.SetActive(true);
                playerShine.gameObject.SetActive(false);
            }

            if(battleItemInfo.isPlayAfterNow)
                OnShowFrontItem();
        }

        /// <summary>
        /// Loads only when a URL is given. The delegate is kept so OnDestroy can cancel the load,
        /// and a failed load leaves the current sprite unchanged.
        /// </summary>
        private void LoadImages()
        {
            if (!string.IsNullOrEmpty(battleItemInfo.imageFullUrl))
            {
                actionLoad = (sprite, isOk) =>
                {
                    if(isOk)
                        itemImage.sprite = sprite;
                };
                ImageDowloader.LoadImage(battleItemInfo.imageFullUrl, actionLoad);
            }
        }

        private void OnDestroy()
        {
            ImageDowloader.StopLoad(actionLoad);
        }

        /// <summary>
        /// Only turns on the visual for the entry's action type; nothing here hides one, so each
        /// call adds to what is visible.
        /// </summary>
        private void OnShowFrontItem()
        {
            switch (battleItemInfo.actionType)
            {
                case BattleLogScroller.ActionType.Damage:
                {
                    // A zero damage count shows the lethal-damage marker instead of a number; the
                    // text is not set in that case.
                    if (battleItemInfo.damageCount == 0)
                    {
                        damageCountText.color = Color.red;
                        EnableFrontItem(letalDamage);
                    }
                    else
                    {
                        damageCountText.color = Color.red;
                        damageCountText.text = battleItemInfo.damageCount.ToString();
                        EnableFrontItem(damageLabel);
                    }
                }
                    break;

                case BattleLogScroller.ActionType.Dodge:
                {
                    EnableFrontItem(dodgeImage);
                }
                    break;

                case BattleLogScroller.ActionType.Miss:
                {
                    EnableFrontItem(missImage);
                }
                    break;

                case BattleLogScroller.ActionType.Shield:
                {
                    EnableFrontItem(shieldImage);
                }
                    break;

                case BattleLogScroller.ActionType.Fail:
                {
                    EnableFrontItem(failImage);
                }
                    break;

                case BattleLogScroller.ActionType.Lose:
                {
                    EnableFrontItem(itemLose);
                }
                    break;

                case BattleLogScroller.ActionType.Win:
                {
                    EnableFrontItem(itemWin);
                }
                    break;

                case BattleLogScroller.ActionType.Reflection:
                {
                    // Reflection, Poisoning and Regen show the damage number and replace the row
                    // image with the effect sprite. Regen is the only action shown in green.
                    damageCountText.text = battleItemInfo.damageCount.ToString();
                    damageCountText.color = Color.red;
                    EnableFrontItem(damageLabel);
                    SetFrontSprite(reflectionImage);
                }
                    break;

                case BattleLogScroller.ActionType.Poisoning:
                {
                    damageCountText.text = battleItemInfo.damageCount.ToString();
                    damageCountText.color = Color.red;
                    EnableFrontItem(damageLabel);
                    SetFrontSprite(poisonImage);
                }
                    break;

                case BattleLogScroller.ActionType.Regen:
                {
                    damageCountText.text = battleItemInfo.damageCount.ToString();
                    damageCountText.color = Color.green;
                    EnableFrontItem(damageLabel);
                    SetFrontSprite(vampirRegen);
                }
                    break;
            }
        }

        public void SetFrontSprite(Sprite sprite)
        {
            itemImage.sprite = sprite;
        }

        public void EnableFrontItem(Transform item)
        {
            item.gameObject.SetActive(true);
        }
    }
}
