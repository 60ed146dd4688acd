/*
 * Arena HUD front end: forwards timeline text, timers and slot updates to ArenaGuiControlPanel,
 * owns the ready button that sends the ready-for-turn command, and fills the two AvatarArena
 * widgets from battle player data.
 */
using Assets.AR_RPG.Scripts.Network;
using static Assets.NetworkApi.Scripts.Api.Events.Event.EventBattleInfo;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena {
    public class ArenaGUI : MonoBehaviour {
        public AvatarArena playerAvatar;
        public AvatarArena enemyAvatar;
        public ArenaGuiControlPanel arenaGuiControlPanel;
        public Button buttonIsPrepare;
        public NetworkCommands networkCommands;

        public void SetTextTimeLine(string text) {
            arenaGuiControlPanel.SetTextTimeLine(text);
        }

        /// <summary>
        /// Shows a fixed prompt, starts the panel countdown with the seconds narrowed to float, and
        /// reveals the ready button.
        /// </summary>
        public void ShowTimerWaitPrepareBattle(double timeSeconds) {
            SetTextTimeLine("Нажмите кнопку \"Готов к бою\"");

            arenaGuiControlPanel.StartWaitTimer((float)timeSeconds);
            buttonIsPrepare.gameObject.SetActive(true);
        }

        public void HideButtonWaitPrepare()
        {
            buttonIsPrepare.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the button first, then sends ready-for-turn; the reply is ignored.
        /// </summary>
        public void OnPressButtonPrepare()
        {
            buttonIsPrepare.gameObject.SetActive(false);
            networkCommands.OnReadyForTurn(reply => { });
        }

        public void DisableAllSlots() {
            arenaGuiControlPanel.DisableAllSlots();
        }

        /// <summary>
        /// Both avatars are filled, but only the local player's slots reach the control panel.
        /// </summary>
        public void SetInfo(BattlePlayerData player, BattlePlayerData enemy) {
            InitAvatars(player, playerAvatar);
            InitAvatars(enemy, enemyAvatar);

            UpdateBattleSlotsData(player.slots);
        }

        public void UpdateBattleSlotsData(BattleSlotData[] slots) {
            arenaGuiControlPanel.UpdateBattleSlotsData(slots);
        }

        /// <summary>
        /// Each change record becomes a BattleSlotData carrying only enabled and slotId; any other
        /// fields keep their defaults.
        /// </summary>
        public void UpdateBattleSlotsChangeData(BattleSlotChangeData[] slots) {
            var battleSlotsDatas = System.Array.ConvertAll(slots, x => new BattleSlotData {
                enabled = x.enabled, slotId = x.slotId
            });
            arenaGuiControlPanel.UpdateBattleSlotsData(battleSlotsDatas);
        }

        public void DecrementHealthPlayer(float value) {
            playerAvatar.currentHealth -= value;
        }

        public void DecrementHealthEnemy(float value) {
            enemyAvatar.currentHealth -= value;
        }

        /// <summary>
        /// Health comes from maxHp and hp. The name and avatar URL are read from props and applied
        /// only when non-empty, so an empty value leaves the avatar's current name or image.
        /// </summary>
        private void InitAvatars(BattlePlayerData character, AvatarArena avatar) {
            avatar.startHealth = character.maxHp;
            avatar.currentHealth = character.hp;

            var name = character.props.GetString("name");
            if (!string.IsNullOrEmpty(name)) {
                avatar.SetName(name);
            }

            var avatarURL = character.props.GetString("avatar_url");
            if (!string.IsNullOrEmpty(avatarURL)) {
                avatar.SetAvatar(avatarURL);
            }
        }
    }
}
