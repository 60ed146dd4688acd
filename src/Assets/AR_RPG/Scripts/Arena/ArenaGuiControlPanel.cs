/*
 * Drives the arena control panel. Each slot button gets press, long-press and release callbacks. A
 * short press greys out every slot and sends a use-slot network command. Holding a slot shows a
 * bubble describing its item, and releasing it hides the bubble. The panel also runs a countdown
 * bar and fades in the time-line text after each text change. UpdateBattleSlotsData matches
 * incoming slot data to buttons by slotId.
 */
using System.Collections;
using System.Linq;
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using static Assets.NetworkApi.Scripts.Api.Commands.Game.UseSlot;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using TMPro;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena
{
    public class ArenaGuiControlPanel : MonoBehaviour
    {
        public InfoBubble infoBubble;
        public ProgressLineScale timerLine;
        public ArenaThingItem[] arenaThingItem;
        public TextMeshProUGUI textTimeLine;
        public AnimationToTime animationToTimeTextLine;

        public DescriptionInfoText descriptionInfoText;

        public NetworkCommands networkCommands;

        private void Awake()
        {
            // Assignment replaces any callbacks already set on each button, so the panel becomes
            // the only listener.
            foreach (var arenaThingItem in arenaThingItem)
            {
                arenaThingItem.OnPressItem = OnPressItem;
                arenaThingItem.OnLongPressItem = OnLongPressItem;
                arenaThingItem.OnLongUnpressPressItem = OnLongUnpressPressItem;
            }
        }

        /// <summary>
        /// Fade progress for the time-line text, from 0 to 1. SetTextTimeLine resets it to 0 and
        /// Update raises it again.
        /// </summary>
        private float animatinShowTextValue;
        public void SetTextTimeLine(string text)
        {
            textTimeLine.text = text;
            animatinShowTextValue = 0;
        }

        private void Update()
        {
            // The value grows by twice the frame time, so it reaches 1 about half a second after a
            // text change; at 60 fps each frame adds about 0.033, which takes 15 frames.
            animatinShowTextValue += Time.deltaTime * 2;
            if (animatinShowTextValue > 1f)
            {
                animatinShowTextValue = 1f;
            }
            animationToTimeTextLine.ChangeValue(animatinShowTextValue);
        }

        private void OnPressItem(ArenaThingItem arenaThingItem)
        {
            // Slots are greyed out before the command is sent. They only light up again when a
            // later UpdateBattleSlotsData applies each slot's enabled flag.
            DisableAllSlots();
            networkCommands.OnUseSlot(arenaThingItem.slotId, (reply) =>
            {

            });
        }

        private void OnLongPressItem(ArenaThingItem arenaThingItem)
        {
            Debug.Log("OnLongPressItem");
            if (arenaThingItem != null && arenaThingItem.battleSlotData != null)
            {
                string itenId = arenaThingItem.battleSlotData.itemId;
                // The text is the item name, a blank line, the localized description, then one
                // more line of extra item info.
                string txt = string.Empty;
                txt += Localization.Localization.GetThingName(itenId);
                txt += "\n\n" + Localization.Localization.GetThingDescriptionNew(itenId);
                txt += "\n" + descriptionInfoText.GetThingsLocalizeInfo(itenId);
                infoBubble.ShowText(txt);
            }
        }
        
        private void OnLongUnpressPressItem(ArenaThingItem arenaThingItem)
        {
            infoBubble.Hide();
            Debug.Log("OnLongUnpressPressItem");
        }

        public void StartWaitTimer(float time)
        {
            // Calling StopWaitTimer first leaves only one timer coroutine running. It uses
            // StopAllCoroutines, so any other coroutine on this component stops as well.
            StopWaitTimer();
            StartCoroutine(TimerLineProgressAnimator(time));
        }

        public void StopWaitTimer()
        {
            StopAllCoroutines();
            timerLine.SetProgress(0f);
        }

        /// <summary>
        /// The bar runs from 1 down to 0 over the given time; for example, with a time of 10, the
        /// bar shows 0.5 after 5 seconds. The loop has no exit, so after the time has passed the
        /// ratio keeps falling below zero until StopWaitTimer or StartWaitTimer ends it.
        /// </summary>
        IEnumerator TimerLineProgressAnimator(float time)
        {
            float timeCurrent = time;
            timerLine.SetProgress(1f);
            while (true)
            {
                timeCurrent -= Time.deltaTime;
                timerLine.SetProgress(timeCurrent / time);
                yield return null;
            }
        }

        public void UpdateBattleSlotsData(EventBattleInfo.BattleSlotData[] slots)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                // A slot with no matching button is skipped. If two buttons share a slotId, only
                // the first one is updated.
                var thingItem = arenaThingItem.FirstOrDefault(x => x.slotId == slots[i].slotId);
                if (thingItem != null)
                {
                    thingItem.SetBattleSlotData(slots[i]);
                }
            }
        }

        public void DisableAllSlots()
        {
            // This only hides the overlay image, but OnPointerUp reads the same flag, so short
            // presses do nothing until the slot is enabled again.
            foreach (var item in arenaThingItem)
                item.isEnable = false;
        }
    }
}
