/*
 * Keeps the chat history for the public and group channels in two lists ordered by timestamp, and
 * keeps them up to date. GetAllMessages creates the lists through Init. It then runs a coroutine
 * that fetches the public, group and system channels one after another and copies the system
 * messages into both lists. Only after that load does it subscribe to live chat events on the
 * websocket, so OnNewMessageEvent never runs before the lists exist. Each live message is filed
 * into the lists by channel in the same way and is then handed to OnNewMessage. SendMessageApi
 * posts text as the current player character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api;
using Assets.NetworkApi.Scripts.Api.Commands.Chat;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using Newtonsoft.Json;

namespace Assets.AR_RPG.Scripts.Chat
{
    public class ChatStoreMessages : MonoBehaviour
    {
        /// <summary>
        /// Created once by ConnectEvents. A non-null value marks the subscription as made, which
        /// stops a repeated load from subscribing again.
        /// </summary>
        private WebSocketEvent eventNewMessage;
        /// <summary>
        /// Raised after a live message has been stored. It receives a new object built from the
        /// same reply, not the instance placed in the lists.
        /// </summary>
        [CanBeNull] public Action<GetChatMessages.MessageGet> OnNewMessage;

        /// <summary>
        /// Keyed by timestamp through SortListLongComparer, so entries run from the smallest
        /// timestamp up and equal timestamps can sit side by side. Null until Init runs.
        /// </summary>
        public SortedList<long, GetChatMessages.MessageGet> messagesPublic { get; private set; }
        public SortedList<long, GetChatMessages.MessageGet> messagesGroup { get; private set; }
        
        private void OnNewMessageEvent(EventChatMessage.EventReply eventReply)
        {
            var message = CreateByEventReply(eventReply);
            // System messages go into both lists. A channel value other than these three is stored
            // in neither list, but OnNewMessage still fires for it.
            switch (eventReply.channel)
            {
                case ChatMessageType.Public:
                    messagesPublic.Add(message.timestamp, message);
                    break;
                case ChatMessageType.Group:
                    messagesGroup.Add(message.timestamp, message);
                    break;
                case ChatMessageType.System:
                    messagesPublic.Add(message.timestamp, message);
                    messagesGroup.Add(message.timestamp, message);
                    break;
            }

            if (OnNewMessage != null)
            {
                OnNewMessage(CreateByEventReply(eventReply));
            }
        }

        private GetChatMessages.MessageGet CreateByEventReply(EventChatMessage.EventReply reply)
        {
            return new GetChatMessages.MessageGet()
            {
                channel = reply.channel,
                payload = reply.payload,
                timestamp = reply.timestamp,
                sender = reply.sender
            };
        }

        /// <summary>
        /// Fetches one channel's history and adds each returned message to the given list. The
        /// first yield defers the request by one frame. The channel is sent as the enum member's
        /// name.
        /// </summary>
        private IEnumerator OnGetAllMessages(ChatMessageType typeChat,
            SortedList<long, GetChatMessages.MessageGet> messages)
        {
            yield return null;

            var paramsRequest = new GetChatMessages.Params()
            {
                channel = typeChat.ToString()
            };

            var command = new GetChatMessages(paramsRequest);

            yield return NetworkController.SendBackToReplyByEnumerator<GetChatMessages.Reply>(command, reply =>
            {
                // A non-zero code leaves the list unchanged and only logs. A null or empty
                // messages array also adds nothing.
                if (reply.code == 0)
                {
                    if (reply.messages != null)
                        if (reply.messages.Length > 0)
                        {
                            foreach (var message in reply.messages)
                            {
                                messages.Add(message.timestamp, message);
                            }
                        }
                }
                else
                {
                    if (reply.code != 0) Debug.Log("Error get messages chanel + " + typeChat.ToString());
                }
            });
        }

        /// <summary>
        /// The sound plays only when the reply code is 0, but OnEndSend runs for every reply, so
        /// the callback alone does not show whether sending worked.
        /// </summary>
        public void SendMessageApi(string textSend, ChatMessageType chenel, Action OnEndSend)
        {
            var characterId = GlobalGameInfo.currentPlayerCharacterInfo.characterId;

            var command = new SendChatMessage(new SendChatMessage.Params()
            {
                type = chenel.ToString(),
                payload = textSend,
                characterId = characterId
            });

            NetworkController.SendBackToReply<SendChatMessage.Reply>(command, reply =>
            {
                if (reply.code == 0)
                {
                    Sound.PlayMessageInChatSend();
                }

                if (OnEndSend != null)
                {
                    OnEndSend();
                }
            });
        }


        /// <summary>
        /// Creates only the lists that are still null, so calling it again keeps any messages
        /// already loaded.
        /// </summary>
        public void Init()
        {
            if (messagesPublic == null)
            {
                messagesPublic = new SortedList<long, GetChatMessages.MessageGet>(new SortListLongComparer());
            }

            if (messagesGroup == null)
            {
                messagesGroup = new SortedList<long, GetChatMessages.MessageGet>(new SortListLongComparer());
            }
        }

        public void GetAllMessages(Action OnEndLoad)
        {
            Init();
            StartCoroutine(EGetAllMessages(messagesPublic, messagesGroup, OnEndLoad));
        }

        /// <summary>
        /// Shown for the whole load and hidden before OnEndLoad. EGetAllMessages calls it without a
        /// null check, so it must be assigned.
        /// </summary>
        public WaitIndicator waitIndicator;

        /// <summary>
        /// The parameters hide the properties of the same names, and GetAllMessages passes those
        /// same lists in. The three requests run in sequence, each awaited before the next starts.
        /// </summary>
        private IEnumerator EGetAllMessages(SortedList<long, GetChatMessages.MessageGet> messagesPublic,
            SortedList<long, GetChatMessages.MessageGet> messagesGroup, Action OnEndLoad)
        {
            waitIndicator.Show();
            yield return OnGetAllMessages(ChatMessageType.Public, messagesPublic);
            yield return OnGetAllMessages(ChatMessageType.Group, messagesGroup);

            // System messages go into a temporary list first, so that one fetch can be copied into
            // both channel lists.
            var systemMessages = new SortedList<long, GetChatMessages.MessageGet>(new SortListLongComparer());
            yield return OnGetAllMessages(ChatMessageType.System, systemMessages);
            foreach (var systemMessage in systemMessages)
            {
                messagesPublic.Add(systemMessage.Key, systemMessage.Value);
            }

            foreach (var systemMessage in systemMessages)
            {
                messagesGroup.Add(systemMessage.Key, systemMessage.Value);
            }

            waitIndicator.Hide();
            // Subscribing only after the merge means live messages start arriving once the history
            // is in place.
            ConnectEvents();
            if (OnEndLoad != null)
            {
                OnEndLoad();
            }
        }


        private void ConnectEvents()
        {
            if (eventNewMessage == null)
            {
                eventNewMessage = new EventChatMessage(OnNewMessageEvent);
                WebSocketClient.AddEventListener(eventNewMessage);
            }
        }

        private void DisconnectEvents()
        {
            WebSocketClient.RemoveEventListener(eventNewMessage);
        }

        /// <summary>
        /// Removes the websocket listener when the component is destroyed, so events stop calling
        /// into it.
        /// </summary>
        private void OnDestroy()
        {
            DisconnectEvents();
        }
    }
}
