// The host's part: the meta area's scenes ("Achiviements", "Leaderboard") and what it puts on the map: the
// buttons that open them, the notification button, the push battle result (ShowResultPushBattle) and the
// debug panel of fake events (DebugEventSender, DebugTestLockEvents, DebugObjectsInfo, DebugPlayerInfo);
// and the `push` typed command, a push message arriving on the device through the Firebase stand-in.
using System.Globalization;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Notification;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ModalQuestionWindow = Assets.AR_RPG.Scripts.Map3d.Windows.ModalQuestionWindow;

namespace Player
{
    public static partial class Boot
    {
        static void RegisterMeta()
        {
            SceneManager.RegisterBuilder(Scenes.Achiviements, BuildAchiviementsScene);
            SceneManager.RegisterBuilder(LeaderboardScene, BuildLeaderboardScene);
        }

        /// <summary>On the map: its buttons in the map's row, the rest over the map (hidden with it).</summary>
        static void BuildMetaHud(MapSceneParts map)
        {
            var loader = Ui.Node(map.buttons, "MetaButtons").AddComponent<SceneLoader>();
            SoundButton(Ui.Button(loader.transform, "Achievements", "Achievements", loader, "OpenScene", Scenes.Achiviements));
            SoundButton(Ui.Button(loader.transform, "Leaderboard", "Leaderboard", loader, "OpenScene", LeaderboardScene));

            var root = Ui.Node(map.windows, "MetaHud");
            // The button shows the count; NotificationButton adds its press while there is something to show.
            var notifications = Ui.Add<NotificationButton>(root.transform, "Notifications");
            notifications.showHideAnimation = notifications.gameObject.AddComponent<AnimationToTimeMassive>();
            notifications.showHideAnimation.anumations = new ITime[0];
            notifications.buttonPress = Ui.Button(notifications.transform, "NotificationButton", "", null, null);
            notifications.countNotifications = notifications.buttonPress.GetComponentInChildren<Text>(true);
            SoundButton(notifications.buttonPress);

            var pushBattle = Ui.Add<ShowResultPushBattle>(root.transform, "PushBattleResult");
            pushBattle.networkCommands = pushBattle.gameObject.AddComponent<NetworkCommands>();
            pushBattle.networkCommands.modalWindow = Ui.ModalQuestion<ModalQuestionWindow>(pushBattle.transform, "PushBattleMessage");
            pushBattle.networkCommands.waitIndicator = BuildWaitIndicator(pushBattle.transform, "PushBattleWait", "Loading the battle…");

            BuildDebugEvents(root.transform);
        }

        /// <summary>Debug builds only (HideIsNoDebug): events made on the device, as if the server sent them.</summary>
        static void BuildDebugEvents(Transform parent)
        {
            var panel = Ui.Node(parent, "DebugEvents");
            panel.AddComponent<HideIsNoDebug>();
            panel.AddComponent<DebugObjectsInfo>();
            panel.AddComponent<DebugPlayerInfo>();

            var sender = panel.AddComponent<DebugEventSender>();
            sender.textMessage = new[]
            {
                new TextAsset("{\"type\":\"event\",\"name\":\"event.item_transferred\",\"data\":{\"sender\":{\"name\":\"Debug\"},\"item\":{\"itemId\":\"iron\",\"count\":1}}}"),
            };
            SoundButton(Ui.Button(panel.transform, "FakeEvents", "Fake item transfer", sender, "OnPressButton"));

            var lockEvents = panel.AddComponent<DebugTestLockEvents>();
            lockEvents.textMessage = new TextAsset("{\"type\":\"event\",\"name\":\"event.achievement_unlocked\",\"data\":{\"objectId\":0,\"achievementId\":\"first_wins\",\"level\":1,\"award\":{\"items\":[{\"itemId\":\"iron\",\"count\":1}],\"gold\":10,\"exp\":5}}}");
            SoundButton(Ui.Button(panel.transform, "FakeAchievement", "Fake achievement", lockEvents, "OnPressButton"));
            SoundButton(Ui.Button(panel.transform, "FreezeAchievements", "Freeze achievements", lockEvents, "OnFroozeEvents"));
            SoundButton(Ui.Button(panel.transform, "UnfreezeAchievements", "Unfreeze achievements", lockEvents, "OnUnfroozenEvents"));
        }

        /// <summary>The typed command `push TEXT` (a message with that text) or `push battle ID` (a battle's
        /// push, data battleId): delivered as the device's push service would.</summary>
        public static void DeliverPush(string text)
        {
            var message = new FirebaseMessage();
            long battleId;
            if (text.StartsWith("battle ") && long.TryParse(text.Substring(7).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out battleId))
                message.Data["battleId"] = battleId.ToString(CultureInfo.InvariantCulture);
            else
                message.Notification.Body = text;
            FirebaseMessaging.Deliver(message);
        }
    }
}
