// The host's part: the "Leaderboard" scene (no Scenes constant names it): three main tabs (players,
// places, arena), each with two sub-filters that pick the sort, the rows the server sends (the own row
// marked) and the own place under the list.
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Group;
using Assets.AR_RPG.Scripts.Leaderboard;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;
using UnityEngine.UI;
using LeaderboardGroup = Assets.AR_RPG.Scripts.Leaderboard.Leaderboard;

namespace Player
{
    public static partial class Boot
    {
        public const string LeaderboardScene = "Leaderboard";

        static void BuildLeaderboardScene()
        {
            var root = Ui.Root(LeaderboardScene);
            Ui.Text(root.transform, "Title", "Leaderboard");
            var controller = Ui.Add<LeaderboardController>(root.transform, "LeaderboardController", false);

            // The main tabs: each switches the sort's group and marks its tab.
            var tabs = Ui.Add<Insets>(root.transform, "Tabs");
            string[] titles = { "Players", "Places", "Arena" };
            tabs.inset = new Tab[titles.Length];
            for (int i = 0; i < titles.Length; i++)
            {
                var button = Ui.Button(tabs.transform, titles[i], titles[i], controller, "SwitchSortType", i);
                button.onClick.AddPersistentListener(tabs, "SwitchTab", i);
                SoundButton(button);
                var tab = button.gameObject.AddComponent<Tab>();
                tab.active = BlankSprite("TabActive");
                tab.nonActive = BlankSprite("Tab");
                tabs.inset[i] = tab;
            }

            // The two sub-filters; the controller writes their labels for the tab.
            var switcher = Ui.Add<LeaderboardSwitchFilterItems>(root.transform, "SubFilters");
            controller.firstTabSubFilter = SubFilter(switcher.transform, "FirstSort", LeaderboardSwitchFilterItems.SwitchType.First);
            controller.secondTabSubFilter = SubFilter(switcher.transform, "SecondSort", LeaderboardSwitchFilterItems.SwitchType.Second);
            controller.switchFilterItems = switcher;

            controller.recordName = Ui.Text(root.transform, "Record");
            var list = Ui.Add<ListCreator>(root.transform, "Rows");
            list.content = Ui.Node(list.transform, "Content").transform;
            using (PlayerLoop.AssetScope())
            {
                list.obj = PlayerLineRow(null, "Row").gameObject;
                list.empty = Ui.Text(null, "NoPlayers", "Nobody is here yet").gameObject;
            }
            controller.list = list;
            controller.playerLine = PlayerLineRow(root.transform, "MyPlace");
            Ui.Text(controller.playerLine.transform, "YourPlace", "Your place:").transform.SetAsFirstSibling();
            controller.fractionIcon = new[] { BlankSprite("hunter"), BlankSprite("witch"), BlankSprite("vampire"), BlankSprite("werewolf") };

            var group = controller.gameObject.AddComponent<LeaderboardGroup>();
            group.controller = controller;
            group.modalWindow = Ui.ModalQuestion<ModalQuestionWindow>(root.transform, "LeaderboardMessage");
            group.waitIndicator = BuildWaitIndicator(root.transform, "LeaderboardWait", "Loading…");
            controller.group = group;

            SoundButton(Ui.Button(root.transform, "Back", "Back", root.AddComponent<SceneLoader>(), "OpenScene", Scenes.Map3d));

            Ui.Activate();
            // On last, once the tabs and filters it drives have woken.
            controller.gameObject.SetActive(true);
        }

        static Text SubFilter(Transform parent, string name, LeaderboardSwitchFilterItems.SwitchType type)
        {
            var button = Ui.Button(parent, name, "", null, null);
            SoundButton(button);
            var filter = button.gameObject.AddComponent<LeaderboardButtonFilterItems>();
            filter.button = button;
            filter.itemType = type;
            return button.GetComponentInChildren<Text>(true);
        }

        /// <summary>One line: place, faction icon, name, the sorted count; "Me" marks the player's own row.</summary>
        static PlayerLine PlayerLineRow(Transform parent, string name)
        {
            var line = Ui.Add<PlayerLine>(parent, name);
            line.outline = Ui.Text(line.transform, "Me", "(me)").gameObject;
            line.outline.SetActive(false);
            line.place = Ui.Text(line.transform, "Place");
            line.icon = Ui.Image(line.transform, "Fraction");
            line.shine = Ui.Image(line.transform, "Shine");
            line.name = Ui.Text(line.transform, "Name");
            line.record = Ui.Text(line.transform, "Count");
            return line;
        }
    }
}
