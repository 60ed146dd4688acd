/*
 * Displays one chat message with its text, nickname, time and avatar. SetMessageMainChat stores
 * the message, fills these fields, sizes the layout element to the text and starts loading the
 * avatar; UpdateImage can reload the avatar later from a new URL. A wait indicator stays visible
 * until the download callback runs. The layout height is measured again shortly after Start.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api;
using Assets.NetworkApi.Scripts.Api.Commands.Chat;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MessageGet = Assets.NetworkApi.Scripts.Api.Commands.Chat.GetChatMessages.MessageGet;

namespace Assets.AR_RPG.Scripts.Chat
{
    public class ChatMessageItem : UIBehaviour
    {
        public TextMeshProUGUI text;
        public Text nicnameText;
        public Text timeText;

        public Transform backGround;

        public LayoutElement layoutElement;

        public Image imageAvatar;

        public MessageGet messageApi;

        public RectTransform avatarRoot;
        public WaitIndicator waitIndicatorLoadAvatar;

        private string urlOldAvatar;

        /// <summary>
        /// Hides the text and background; Enable restores them and measures the height again.
        /// </summary>
        public void Disable()
        {
            text.gameObject.SetActive(false);
            backGround.gameObject.SetActive(false);
        }

        public void Enable()
        {
            text.gameObject.SetActive(true);
            backGround.gameObject.SetActive(true);
            UpdateCanvas();
        }

        protected override void Start()
        {
            // Measures the height again 0.1 seconds after Start, once the text has had time to lay
            // out.
            StartCoroutine(UpdateCanvasAfterDelay());
        }

        /// <summary>
        /// Starts a download only when the stored message has an avatar path; an empty fullUrl then
        /// just hides the indicator.
        /// </summary>
        public void UpdateImage(string fullUrl)
        {
            Debug.Log(fullUrl);

            if (!string.IsNullOrEmpty(messageApi.sender.avatarUrl))
            {
                waitIndicatorLoadAvatar.Show();
                ImageDowloader.LoadImage(fullUrl, OnLoad);
            }

            if (string.IsNullOrEmpty(fullUrl))
            {
                waitIndicatorLoadAvatar.Hide();
            }
        }

        public void StartLoadAvatar()
        {
            if (imageAvatar == null)
            {
                return;
            }

            // The sender's relative path is resolved against the root server before loading.
            var relUrl = messageApi.sender.avatarUrl;
            var url = GlobalApiValues.GetUrlWithRootServer(relUrl);

            UpdateImage(url);
        }

        /// <summary>
        /// Always hides the indicator. On success it sets the sprite and sizes avatarRoot along the
        /// longer side: a 640×480 image gets a delta of (400, 0) and a 300×500 image gets (0, 400).
        /// </summary>
        private void OnLoad(Sprite sprite, bool isOk)
        {
            waitIndicatorLoadAvatar.Hide();

            if (isOk)
            {
                imageAvatar.sprite = sprite;

                if (sprite.rect.width > sprite.rect.height)
                {
                    avatarRoot.sizeDelta = new Vector2(400, 0);
                }
                else
                {
                    avatarRoot.sizeDelta = new Vector2(0, 400);
                }
            }
        }

        private string DecodeUTF16(string text)
        {
            return Regex.Replace(text, @"\\U(?<Value>[a-zA-Z0-9]{8})", m =>
                char.ConvertFromUtf32(Int32.Parse(m.Groups["Value"].Value,
                    System.Globalization.NumberStyles.HexNumber)));
        }

        /// <summary>
        /// Updates the layout before loading the avatar; the nickname text is optional on the
        /// prefab.
        /// </summary>
        public virtual void SetMessageMainChat(MessageGet message)
        {
            messageApi = message;
            text.SetText(message.payload);

            if (nicnameText != null)
            {
                this.nicnameText.text = message.sender.name;
            }

            SetTime(message);
            UpdateCanvas();
            StartLoadAvatar();
        }

        private void SetTime(MessageGet message)
        {
            // Converts the Unix timestamp and formats it as hours:minutes:seconds followed by
            // month.day and a two-digit year.
            var dt = TimeStampUnix.ConvertToTimeUnix(message.timestamp);
            timeText.text = dt.ToString("HH:mm:ss MM.dd.yy");
        }

        /// <summary>
        /// Runs only when both the text and the layout element are assigned. When the text's
        /// preferred height differs from the stored one, it stores the text height plus 100.
        /// </summary>
        public void UpdateCanvas()
        {
            if (text != null && layoutElement != null)
            {
                var h = LayoutUtility.GetPreferredHeight(text.rectTransform);
                if (Math.Abs(layoutElement.preferredHeight - h) > 0.01f)
                {
                    layoutElement.preferredHeight = h + 100;
                }
            }
        }

        private IEnumerator UpdateCanvasAfterDelay()
        {
            yield return new WaitForSeconds(0.1f);
            UpdateCanvas();
        }
    }
}
