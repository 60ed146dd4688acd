// The host's part: the "Chat" scene (Scenes.Chat): the Public and Group tabs, the "no group" label, the
// messages (the sender's own on the right, others' on the left, the system's apart), the message field (Enter
// sends) with its Send button, and Back to the map. Also the buttons the chat, group and trade areas put on the
// map (BuildSocialButtons).
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Chat;
using Assets.AR_RPG.Scripts.Leaderboard;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static partial class Boot
    {
        static void RegisterSocial()
        {
            SceneManager.RegisterBuilder(Scenes.Chat, BuildChatScene);
            SceneManager.RegisterBuilder(Scenes.Group, BuildGroupScene);
            SceneManager.RegisterBuilder(TradeScene, BuildTradeScene);
        }

        /// <summary>The map's buttons that open the chat, the groups and the market.</summary>
        static void BuildSocialButtons(MapSceneParts map)
        {
            var loader = Ui.Node(map.buttons, "SocialButtons").AddComponent<SceneLoader>();
            Ui.Button(loader.transform, "Chat", "Chat", loader, "OpenScene", Scenes.Chat);
            Ui.Button(loader.transform, "Group", "Group", loader, "OpenScene", Scenes.Group);
            Ui.Button(loader.transform, "Trade", "Trade", loader, "OpenScene", TradeScene);
        }

        static void BuildChatScene()
        {
            var root = Ui.Root("Chat");
            var chat = root.AddComponent<ChatMain>();
            var t = root.transform;
            Ui.Text(t, "ChatTitle", "Chat");
            chat.chatNetwork = root.AddComponent<ChatStoreMessages>();
            chat.selectSceneLoader = root.AddComponent<SelectSceneLoader>();
            chat.selectSceneLoader.sceneName = Scenes.Map3d;

            // The tabs: each shows its tab and rebuilds the list from its channel.
            chat.insets = Ui.Add<Insets>(t, "ChatTabs");
            var publicTab = Ui.Button(chat.insets.transform, "PublicTab", "Public", chat.insets, "SwitchTab", 0);
            publicTab.onClick.AddPersistentListener(chat, "ShowCommonChat");
            var groupTab = Ui.Button(chat.insets.transform, "GroupTab", "Group", chat.insets, "SwitchTab", 1);
            groupTab.onClick.AddPersistentListener(chat, "ShowGroupChat");
            chat.insets.inset = new[] { ChatTab(publicTab), ChatTab(groupTab) };
            chat.rootLabelGroup = Ui.Text(t, "NoGroup", "You are in no group yet: join one to talk in its channel.").transform;
            chat.rootLabelGroup.gameObject.SetActive(false);

            // The messages, in a scroll view that keeps its place while new ones come.
            var scroll = Ui.Add<ChatFixScrollRect>(t, "ChatScroll");
            var messages = (RectTransform)Ui.Node(scroll.transform, "Messages").transform;
            scroll.content = messages;
            chat.rootMessanges = messages;
            chat.fixScroller = scroll.gameObject.AddComponent<ChatFixScroller>();
            chat.fixScroller.rootMessanges = messages;
            chat.fixScroller.verticalLayoutGroup = messages.gameObject.AddComponent<VerticalLayoutGroup>();
            chat.fixScroller.scrollRect = scroll;
            scroll.onValueChanged.AddPersistentListener(chat.fixScroller, "OnScroll");
            using (PlayerLoop.AssetScope())
            {
                chat.messagePrefLeft = ChatMessagePrefab("MessageLeft", true);
                chat.messagePrefRight = ChatMessagePrefab("MessageRight", true);
                chat.messagePrefSystem = ChatMessagePrefab("MessageSystem", false);
            }

            // The message field (Enter sends it) and the Send button.
            var field = Ui.Add<InputFieldPressEnter>(t, "Message");
            field.textComponent = Tmp(field.transform, "MessageText");
            field.OnPressEnter = new InputFieldPressEnter.EventPressEnter();
            chat.inputFieldPressEnter = field;
            chat.buttonSend = Ui.Button(t, "Send", "Send", chat, "OnPressEnter");
            Ui.Button(t, "Back", "Back", chat, "OnBackButtonPress");

            chat.chatNetwork.waitIndicator = BuildWaitIndicator(t, "ChatWait", "Loading the messages…");
            Ui.Activate();
        }

        static Tab ChatTab(Button button)
        {
            var tab = button.gameObject.AddComponent<Tab>();
            tab.active = BlankSprite("TabActive");
            tab.nonActive = BlankSprite("TabNonActive");
            return tab;
        }

        /// <summary>A message: its background, the sender's avatar (not for the system's), name, text and time.</summary>
        static ChatMessageItem ChatMessagePrefab(string name, bool withSender)
        {
            var root = new GameObject(name, typeof(RectTransform));
            var item = root.AddComponent<ChatMessageItem>();
            var t = root.transform;
            item.layoutElement = root.AddComponent<LayoutElement>();
            item.backGround = Ui.Image(t, "Background").transform;
            if (withSender)
            {
                item.avatarRoot = (RectTransform)Ui.Node(t, "Avatar").transform;
                item.imageAvatar = Ui.Image(item.avatarRoot, "AvatarImage");
                item.waitIndicatorLoadAvatar = BuildWaitIndicator(item.avatarRoot, "AvatarWait", "");
                item.nicnameText = Ui.Text(t, "Sender");
            }
            item.text = Tmp(t, "Text");
            item.timeText = Ui.Text(t, "Time");
            return item;
        }
    }
}
