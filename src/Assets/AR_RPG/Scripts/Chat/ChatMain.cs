/*
 * Drives the chat screen. After character init, it registers for character updates and starts the
 * chat: existing child messages are destroyed, the store's full history is loaded, the public view
 * is built, and only then are live messages routed in. Each displayed message lives in history,
 * keyed by timestamp, and its sibling index under rootMessanges mirrors its position there. The
 * list is trimmed to maxMessanges after each add. Switching tabs rebuilds the view from the
 * store's public or group collection, and sending picks the channel from the active tab.
 */
using StatsUtils = Assets.AR_RPG.Scripts.Utils.StatsUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Leaderboard;
using Assets.AR_RPG.Scripts.UI.UpdateEvents;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using Assets.NetworkApi.Scripts.Api.Commands.Chat;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MessageGet = Assets.NetworkApi.Scripts.Api.Commands.Chat.GetChatMessages.MessageGet;
using Object = UnityEngine.Object;

namespace Assets.AR_RPG.Scripts.Chat
{
    public class ChatMain : AwakeAfterCharInitBase, IListenerCharUpdate
    {
        public UnityEngine.UI.Button buttonSend;

        //Префаб компонента сообщения
        public ChatMessageItem messagePrefLeft;

        public ChatMessageItem messagePrefRight;

        public ChatMessageItem messagePrefSystem;

        //Транс для скрытия всего, за смыслом указывания сообщений в объект
        public Transform rootMessanges;

        public Transform rootLabelGroup;
        public SelectSceneLoader selectSceneLoader;

        //Компонент для загрузки чата с нетворка
        public ChatStoreMessages chatNetwork;

        //Локальное представление сообщений. Сортируются в момент даления
        public SortedList<long, ChatMessageItem> history = new SortedList<long, ChatMessageItem>(new
            SortListLongComparer());

        //Максимальное кол-во сообщений, что можно держать в памяти
        public int maxMessanges = 50;
        public InputFieldPressEnter inputFieldPressEnter;
        public Insets insets;
        public ChatFixScroller fixScroller;

        /// <summary>
        /// True while the public view is shown; AddMessageToScroll uses it to drop messages from
        /// the other channel.
        /// </summary>
        private bool isCommonChat;

        public bool isUpdateStatToInit => true;

        /// <summary>
        /// Called for character stat updates; only a new avatar_url is acted on.
        /// </summary>
        public void OnCharUpdate(long objectId, StatsUtils.StatsCollection stats)
        {
            UpdateToNewAwatar(objectId, stats);
        }

        public void OnPlayerCharUpdate(long objectId, StatsUtils.StatsCollection stats)
        {
        }

        /// <summary>
        /// Cancels pending avatar downloads before leaving the scene.
        /// </summary>
        public void OnBackButtonPress()
        {
            ImageDowloader.StopAllLoading();
            selectSceneLoader.OnLoadScene();
        }

        /// <summary>
        /// Clears the history map and destroys every child under rootMessanges, then hooks Enter on
        /// the input field to OnEndEdit.
        /// </summary>
        private void InitChat()
        {
            history.Clear();

            // Destroy is deferred to the end of the frame, so each child is deactivated first to
            // drop out of the layout at once.
            rootMessanges.Cast<Transform>().ForEach(x =>
            {
                //Это просто отключение, уничтожение скрытие
                x.gameObject.SetActive(false);
                Object.Destroy(x.gameObject);
            });

            //При нажатии энтер на input
            inputFieldPressEnter.OnPressEnter.AddListener(OnEndEdit);
        }

        /// <summary>
        /// Resets the unread counter and asks the store for all messages; once they arrive, it
        /// builds the public view.
        /// </summary>
        private void PreloadHistory()
        {
            GlobalGameInfo.countUnreadMessages = 0;

            chatNetwork.GetAllMessages(() =>
            {
                MakeHistoryMessages(true);
                // The live handler is assigned only after the history has been drawn, and as a
                // plain assignment it replaces any earlier handler.
                chatNetwork.OnNewMessage = OnNewMessage;
            });
        }

        /// <summary>
        /// Live messages keep the unread counter at zero while this handler is set.
        /// </summary>
        private void OnNewMessage(MessageGet messageGet)
        {
            GlobalGameInfo.countUnreadMessages = 0;

            AddMessageToScroll(messageGet);
        }

        /// <summary>
        /// Filters by channel: system messages always pass, public ones pass only in the common
        /// view, and group ones only in the group view. A passing message is instantiated, inserted
        /// into history and moved to the sibling index matching its sorted position, so the
        /// on-screen order follows the comparer.
        /// </summary>
        public void AddMessageToScroll(MessageGet message)
        {
            if (message.channel != ChatMessageType.System)
            {
                if (message.channel == ChatMessageType.Public && !isCommonChat)
                {
                    return;
                }

                if (message.channel == ChatMessageType.Group && isCommonChat)
                {
                    return;
                }
            }

            //Создание объекта в памяти
            try
            {
                // Creation and insertion happen inside the try block; SortedList.Add throws on a
                // repeated timestamp, and the catch logs the exception.
                var item = CreateMessageByApi(message);

                //Добавление его в список, в нужную сортировку
                history.Add(message.timestamp, item);

                //Указания на UnityCanvas нужной позиции объекта
                var index = history.IndexOfValue(item);
                //Вся UI реактивность: СМЕНА ПОЗИЦИИ В UNITY
                item.transform.SetSiblingIndex(index);
                // The scroller is told after the sibling index is set, so it can offset for the
                // new item's height.
                fixScroller.OnAddMessange(item);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            // Runs after every message that passes the filter, even when adding it failed.
            ClearOldMessanges();
        }

        /// <summary>
        /// Records which view is active, then replays that view's store collection through the same
        /// filter, so the view and the filter always change together.
        /// </summary>
        private void MakeHistoryMessages(bool isCommon)
        {
            isCommonChat = isCommon;

            if (isCommon)
            {
                foreach (var message in chatNetwork.messagesPublic)
                {
                    AddMessageToScroll(message.Value);
                }
            }
            else
            {
                foreach (var message in chatNetwork.messagesGroup)
                {
                    AddMessageToScroll(message.Value);
                }
            }

            ClearOldMessanges();
        }

        /// <summary>
        /// Removes the first entry in comparer order until at most maxMessanges remain; with the
        /// default of 50 and 53 entries, three items are destroyed.
        /// </summary>
        private void ClearOldMessanges()
        {
            while (history.Count > maxMessanges)
            {
                //Берём первый элемент, который будет удалён
                var oldestItem = history.First().Value;
                oldestItem.gameObject.SetActive(false);
                // Looks up the index by value, so RemoveAt removes that same entry.
                var index = history.IndexOfValue(oldestItem);
                //Убираем его из списка
                history.RemoveAt(index);
                Object.Destroy(oldestItem.gameObject);
            }
        }

        /// <summary>
        /// Destroys every displayed message and empties history; the tab switches call it before
        /// rebuilding a view.
        /// </summary>
        private void RemoveAllMessages()
        {
            var values = history.Values.ToArray();
            foreach (var item in values)
            {
                item.gameObject.SetActive(false);
                Object.Destroy(item.gameObject);
            }

            history.Clear();
        }

        /// <summary>
        ///     Создаёт объект сообщения в памяти. Решает, какой префаб использовать.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private ChatMessageItem CreateMessageByApi(MessageGet message)
        {
            // Chooses the prefab: system messages use messagePrefSystem, and other messages go
            // right when the sender's characterId equals the active character id and left
            // otherwise.
            Transform messageTransform = null;
            if (message.channel == ChatMessageType.System)
            {
                messageTransform = Object.Instantiate(messagePrefSystem.transform, Vector3.zero, Quaternion.identity);
            }
            else
            {
                //Определяем, это сообщение слева или справа по ID цели Cid
                //Cid хранится в памяти до момента закрытия приложения
                var mainCid = GlobalGameInfo.activeCharacterId;

                if (message.sender.characterId == mainCid)
                {
                    messageTransform = Object.Instantiate(messagePrefRight.transform, Vector3.zero, Quaternion.identity);
                }
                else
                {
                    messageTransform = Object.Instantiate(messagePrefLeft.transform, Vector3.zero, Quaternion.identity);
                }
            }

            var messageItem = messageTransform.GetComponent<ChatMessageItem>();

            messageItem.gameObject.SetActive(true);

            // Fills the text, name and time and starts the avatar load before the item is
            // parented.
            messageItem.SetMessageMainChat(message);

            // SetParent keeps the world position, so the local position and scale are reset
            // afterwards to sit at the origin with scale 1 under rootMessanges.
            messageItem.transform.SetParent(rootMessanges);

            messageItem.messageApi = message;

            //Вся UI реактивность: КООРДИНАТЫ В UNITY
            var rt = messageItem.GetComponent<RectTransform>();

            rt.localPosition = new Vector3(0, 0, 0);
            messageItem.transform.localScale = new Vector3(1, 1, 1);

            return messageItem;
        }

        #region Input

        /// <summary>
        /// Sends the input's current text and clears it; an empty input does nothing.
        /// </summary>
        public void OnPressEnter()
        {
            if (!string.IsNullOrEmpty(inputFieldPressEnter.text))
            {
                SendText(inputFieldPressEnter.text);
                inputFieldPressEnter.text = string.Empty;
            }
        }

        /// <summary>
        ///     Enter, self
        /// </summary>
        /// <param name="textSend"></param>
        public void OnEndEdit(string textSend)
        {
            // Works like OnPressEnter but uses the text passed by the Enter event; an empty string
            // is ignored.
            if (!string.IsNullOrEmpty(textSend))
            {
                SendText(textSend);
                inputFieldPressEnter.text = string.Empty;
            }
        }

        /// <summary>
        /// Disables the send button until the store's callback runs; tab 0 sends to the Public
        /// channel and any other tab sends to Group.
        /// </summary>
        public void SendText(string textSend)
        {
            Debug.Log("SendMessage");
            buttonSend.interactable = false;

            if (insets.activeTab == 0)
            {
                chatNetwork.SendMessageApi(textSend, ChatMessageType.Public, () =>
                {
                    buttonSend.interactable = true;
                });
            }
            else
            {
                chatNetwork.SendMessageApi(textSend, ChatMessageType.Group, () =>
                {
                    buttonSend.interactable = true;
                });
            }
        }

        #endregion

        #region Groub chat

        /// <summary>
        /// Treats a non-empty group_name stat on the current player as group membership.
        /// </summary>
        private bool GetUserInGroup()
        {
            var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            var charGroub = charInfo.stats.GetString("group_name");

            return !string.IsNullOrEmpty(charGroub);
        }

        private void UpdateLabelGroup()
        {
            // The label is shown only when the player has no group.
            rootLabelGroup.gameObject.SetActive(!GetUserInGroup());
        }

        /// <summary>
        /// Stops avatar downloads, clears the view and rebuilds it from group messages, then
        /// updates the no-group label.
        /// </summary>
        public void ShowGroupChat()
        {
            ImageDowloader.StopAllLoading();
            RemoveAllMessages();
            MakeHistoryMessages(false);
            UpdateLabelGroup();
        }

        /// <summary>
        /// Does the same as ShowGroupChat for public messages, with the group label always hidden.
        /// </summary>
        public void ShowCommonChat()
        {
            ImageDowloader.StopAllLoading();
            RemoveAllMessages();
            MakeHistoryMessages(true);
            rootLabelGroup.gameObject.SetActive(false);
        }

        #endregion

        #region AwakeAfterCharInit

        /// <summary>
        /// Registers for character updates before building the chat; OnDestroy removes the
        /// registration.
        /// </summary>
        protected override void InitSceneAwake()
        {
            UpdateStateHandler.AddListener(this);
            StartChat();
        }

        private void StartChat()
        {
            // Selects tab 0, which SendText maps to the public channel, matching the common view
            // that PreloadHistory builds.
            insets.SwitchTab(0);

            InitChat();
            PreloadHistory();
        }

        private IEnumerator AddMessanges(bool pause)
        {
            InitChat();
            yield return null;

            var payloads = new[]
            {
                "Hello.:)",
                "Hi.:)",
                "Meet new people who share the same interests as " +
                "you do. (cwl)\nMeet new people who share the same " +
                "interests as you do. (cwl)Meet new people who share the" +
                " same interests as you do. (cwl)Meet new people who " +
                "share the same interests as you do. (cwl)Meet new people" +
                " who share the same interests as you do. (cwl)Meet new " +
                "people who share the same interests as you do. (cwl)",
                "Make your own chat room with full control over it.",
                "Add a chat box to another website (www.e-chat.co/widget/example).",
                "All chat rooms run very fast, and require no plug-ins (no flash, no java).",
                "It was, is, and always will be free. Thanks!",
                "(bandit)(bandit)(bandit)(bandit)(bandit)",
                "(smirk)(smirk)(smirk)(smirk)(smirk)(smirk)"
            };

            var urls = new[]
            {
                "https://avatarfiles.alphacoders.com/114/1143.jpg",
                "https://avatarfiles.alphacoders.com/459/4599.jpg",
                "https://avatarfiles.alphacoders.com/968/968.jpg",
                "https://avatarfiles.alphacoders.com/548/5485.jpg",
                "https://avatarfiles.alphacoders.com/266/26.jpg",
                "https://avatarfiles.alphacoders.com/755/755.jpg",
                "https://avatars.alphacoders.com/avatars/view/76959",
                "https://avatars.alphacoders.com/avatars/view/8947"
            };

            for (var i = 0; i < 30; i++)
            {
                var p = payloads[UnityEngine.Random.Range(0, payloads.Length)];
                var u = urls[UnityEngine.Random.Range(0, urls.Length)];
                var mc = new MessageApi();
                mc.avatarUrl = u;
                mc.payload = p;
            }
        }

        /// <summary>
        /// Looks up the character and the new avatar_url stat. When both exist, every message in
        /// history from that character reloads its avatar from the URL resolved against the root
        /// server.
        /// </summary>
        private void UpdateToNewAwatar(long objectId, StatsUtils.StatsCollection stats)
        {
            var charInfo = GlobalGameInfo.GetCharInfoById(objectId);
            var url = stats.GetString("avatar_url");

            //Если обновили аватарку
            if (charInfo != null && !string.IsNullOrEmpty(url))
            {
                //Берем все сообщения, чтобы найти свои
                foreach (var mcomp in history)
                {
                    //Если мы находим своё сообщения - обновляем, вернее подгружаем все по URL
                    var cidMes = mcomp.Value.messageApi.sender.characterId;
                    if (charInfo.characterId == cidMes)
                    {
                        var newUrl = GlobalApiValues.GetUrlWithRootServer(url);
                        mcomp.Value.UpdateImage(newUrl);
                    }
                }
            }
        }

        #endregion

        private void OnDestroy()
        {
            UpdateStateHandler.RemoveListener(this);
        }
    }
}
