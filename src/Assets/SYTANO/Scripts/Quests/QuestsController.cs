/*
 * Drives the quests window. ActivateQuest asks the server to activate quests and, on an OK reply,
 * opens the active-quests window and hooks its item presses. Pressing a finished quest whose award
 * is not yet taken requests the award. On success the award window is shown, and when it closes
 * the quest list is refreshed. Access goes through the static instance from AccessController,
 * which Init can set, and the Debug region builds a test award reply to preview the award window.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows.DayTasks;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Inventory;
using System.Collections.Generic;
using static ServerTypes;

namespace Assets.AR_RPG.Scripts.Quests
{
    /// <summary>
    /// Kонтроллер списка квестов
    /// </summary>
    public class QuestsController : AccessController<QuestsController>
    {
        /// <summary>
        /// Текущий квест
        /// </summary>
        public bool isQuestRun = false;

        public NetworkCommands networkCommands;

        public global::Assets.AR_RPG.Scripts.Map3d.Windows.DayTasks.WindowActiveQuests windowActiveQuests;
        public global::Assets.AR_RPG.Scripts.Map3d.Windows.WindowGetDoneQuest windowGetDoneQuest;

        /// <summary>
        /// Used only by the editor preview; the callbacks in ActivateQuestInternal and TakeAward
        /// use their own reply parameter, not this field.
        /// </summary>
        private QuestsTakeAward.Reply reply = new QuestsTakeAward.Reply();

        public static void ActivateQuest()
        {
            // Requires instance to be set, otherwise this throws.
            instance.ActivateQuestInternal();
        }

        private void ActivateQuestInternal()
        {
            networkCommands.ActivateQuests(reply =>
            {
                if (reply.code == CodeError.OK)
                {
                    UnityAnalytics.SendStringEvent(GlobalEventName.eActivateQuest);
                    ShowQuestsWindow();
                }
            });
        }

        public void ShowQuestsWindow()
        {
            windowActiveQuests.ShowWindow();
            // This is an assignment, so each opening replaces any earlier handler rather than
            // adding another.
            windowActiveQuests.windowActiveQuestsScroller.OnPressItemInScroller = OnPressItemInScroller;
        }

        private void OnPressItemInScroller(WindowActiveQuestsScrollerItem windowActiveQuestsScrollerItem)
        {
            var info = windowActiveQuestsScrollerItem.itemInfo;
            // Only quests that are done and whose awardTaken is not true send a request; a null
            // awardTaken counts as not taken.
            if (info.done == true && info.awardTaken != true)
                TakeAward(info);
        }

        private void TakeAward(QuestInfo questInfo)
        {
            // A missing quest id is sent as the default value, 0.
            networkCommands.OnQuestsTakeAward(questInfo.questId.GetValueOrDefault(), reply =>
            {
                if (reply.code == CodeError.OK)
                {
                    UnityAnalytics.SendStringEvent(GlobalEventName.eTakeQuestAward);
                    windowGetDoneQuest.ShowWindow(reply);
                    // The refresh is attached after showing, so it runs when the player closes the
                    // award window.
                    windowGetDoneQuest.OnClose = () => { UpdateInfo(); };
                }
            });
        }

        public void UpdateInfo()
        {
            windowActiveQuests.UpdateWindow();
        }

        #region Debug

        public void Init()
        {
            instance = this;
        }

        public void EditorAddElement()
        {
            // Adds a stack of two test items to whatever the preview reply already holds, so each
            // call grows the list by one entry.
            ItemInfo itemInfo = new ItemInfo()
            {
                count = 2,
                itemId = "hunter_blade"
            };
            List<ItemInfo> itemInfos = new List<ItemInfo>();
            if (reply.items != null)
            {
                itemInfos.AddRange(reply.items);
            }

            itemInfos.Add(itemInfo);
            reply.items = itemInfos.ToArray();
            windowGetDoneQuest.ShowWindow(reply);
        }

        #endregion
    }
}
