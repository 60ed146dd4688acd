/*
 * Drives the character selection and creation screen: UI handlers fill one pending Create.Params
 * (defaults hunter, male, slot 0) and pass commands to Creator, which talks to the server. Slot
 * state comes from Slots, whose SetActiveSlot result becomes the params' slot, and selecting an
 * occupied slot records its character id for select and delete. Awake requests user info when a
 * token exists, and Creator's reply calls UpdateSlots again once GlobalGameInfo.selfInfo is
 * filled.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils;
using static Assets.NetworkApi.Scripts.Api.Commands.User.Create;
using static Assets.NetworkApi.Scripts.Api.Commands.User.Delete;
using static Assets.NetworkApi.Scripts.Api.Commands.User.GetCharacter;
using static Assets.NetworkApi.Scripts.Api.Commands.User.GetSelf;
using static Assets.NetworkApi.Scripts.Api.Commands.User.Select;
using UnityEngine;
using UnityEngine.UI;
using Params = Assets.NetworkApi.Scripts.Api.Commands.User.Create.Params;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class CharacterCreator : MonoBehaviour
    {
        public Avatar avatar;
        public SceneLoader sceneLoader;
        public Slots slots;
        public FractionDescription fraction;
        public Creator creator;
        public ModalQuestionWindow modal;

        /// <summary>
        /// Set only by SetSlot for an occupied slot; stays 0 until then.
        /// </summary>
        private long selectedCharacter;

        private Params character = new Params
        {
            name = string.Empty,
            fraction = "hunter",
            avatarUrl = string.Empty,
            sex = "male",
            slot = 0
        };

        void Awake()
        {
            // Without a token no user info is requested, so Start's UpdateSlots draws from
            // whatever selfInfo holds, and every slot shows as empty when it is null.
            if (GlobalApiValues.token != null)
            {
                GetUserInfo();
            }
            fraction.SetNewDecription(character.fraction);
            // The avatar picker reports chosen URLs here, but CreateCharacter overwrites avatarUrl
            // with avatar.curUrl when it sends.
            avatar.UrlReady = SetAvatar;
        }

        void Start()
        {
            UpdateSlots();
        }

        #region Button Actions

        public void SelectCharacter()
        {
            StartCoroutine(creator.SelectCharacter(selectedCharacter));
        }

        public void DeleteCharacter()
        {
            // Nothing is deleted until the right (yes) button is pressed; close and no only hide
            // the window.
            modal.Show(Localization.Localization.GetCommon("warning_cant_restore_char"), true);
            modal.OnPressClose = () => modal.Hide();
            modal.textLeftButton.text = Localization.Localization.GetCommon("no");
            modal.OnPressLeft = () => modal.Hide();
            modal.textRightButton.text = Localization.Localization.GetCommon("yes");
            modal.OnPressRight = () =>
            {
                modal.Hide();
                creator.DeleteCharacter(selectedCharacter);
            };
        }

        #endregion
        public void UpdateSlots()
        {
            slots.UpdateSlots();
            // SetActiveSlot returns the index of the slot holding the active character, or 0, so a
            // new character goes there by default.
            character.slot = slots.SetActiveSlot();
            slots.gameObject.SetActive(true);
        }

        public void GetUserInfo()
        {
            creator.GetUserInfo();
        }

        public void CreateCharacter()
        {
            character.avatarUrl = avatar.curUrl;
            creator.CreateCharacter(character);
            // Sent right after the request, without waiting for the server's reply.
            UnityAnalytics.SendDictionaryEvent(GlobalEventName.eCreateCharacter,
                new System.Collections.Generic.Dictionary<string, object>()
                {
                    { GlobalEventName.pCharacterGender, character.sex },
                    { GlobalEventName.pCharacterFraction, character.fraction }
                });
        }

        public void SetSlot(SlotInfo info)
        {
            character.slot = info.idSlot;
            if (info.isCharacter)
            {
                slots.SetCharacterButtons();
                selectedCharacter = info.characterId;
            }
            else
            {
                slots.SetNonCharacterButtons();
            }
        }

        public void SetNickname(InputField nick)
        {
            character.name = nick.text;
            // Requests avatar images keyed by the current fraction, the word character, and sex,
            // so the choices match what has been picked so far.
            avatar.SetImagesWithServer(new[] { character.fraction, "character", character.sex });
        }

        public void SetFraction(FractionSelector selector)
        {
            fraction.SetNewDecription(selector.fraction);
            character.fraction = selector.fraction;
        }

        public void SetAvatar(string url)
        {
            character.avatarUrl = url;
        }

        public void SetGender(string gender)
        {
            character.sex = gender;
            // Any value other than male shows the female model.
            if (gender == "male")
            {
                fraction.InitModel(true);
            }
            else
            {
                fraction.InitModel(false);
            }
        }
    }
}
