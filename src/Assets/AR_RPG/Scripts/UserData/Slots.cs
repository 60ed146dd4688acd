/*
 * Draws the character slots from GlobalGameInfo.selfInfo and switches the create, select and
 * delete buttons. UpdateSlots walks the slots by position and looks for a server slot whose index
 * equals that position. A match fills the slot with the character's avatar, name, level, id and
 * fraction frame; otherwise the slot is reset to empty. SetActiveSlot then turns on the slot
 * holding the active character and returns its id.
 */
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class Slots : MonoBehaviour
    {
        public SlotInfo[] slots;
        public GameObject createBtn;
        public GameObject selectBtn;
        public GameObject deleteBtn;
        public Sprite[] frame;
        public Sprite emptyAva;
        public TutorialSteps learningSteps;

        /// <summary>
        /// Array position of the matched server slot. CheckCharacterInSlot sets it and
        /// SetCharacterSlot reads it right after, so the two must be called in that order for the
        /// same slot.
        /// </summary>
        private int curCharacter;

        void Awake()
        {
            if (learningSteps != null)
            {
                learningSteps.StartSteps(0, 0);
            }
        }

        public void UpdateSlots()
        {
            for (int i = 0; i < slots.Length; i++)
            {
                // All toggles are cleared; SetActiveSlot turns one back on.
                slots[i].toggle.isOn = false;
                if (CheckCharacterInSlot(i))
                {
                    SetCharacterSlot(i);
                }
                else
                {
                    SetNonCharacterSlot(i);
                }
            }
        }

        bool CheckCharacterInSlot(int id)
        {
            bool isCharacterExist = false;
            if (GlobalGameInfo.selfInfo != null)
            {
                for (int i = 0; i < GlobalGameInfo.selfInfo.slots.Length; i++)
                {
                    // The loop does not stop at a match, so with duplicate indices the last one
                    // wins; a null selfInfo gives false for every slot.
                    if (GlobalGameInfo.selfInfo.slots[i].index == id)
                    {
                        curCharacter = i;
                        isCharacterExist = true;
                    }
                }
            }

            return isCharacterExist;
        }

        void SetCharacterSlot(int i)
        {
            // The avatar arrives asynchronously; the callback writes into slots[i] for the i of
            // this call.
            ImageDowloader.LoadImage("https://game-studio.example/" + GlobalGameInfo.selfInfo.slots[curCharacter].character.stats.GetString("avatar_url"), (sprite, isOk) =>
            {
                slots[i].avatar.sprite = sprite;
            });

            slots[i].nickname.text = GlobalGameInfo.selfInfo.slots[curCharacter].character.stats.GetString("name");
            slots[i].level.text = GlobalGameInfo.selfInfo.slots[curCharacter].character.stats.GetInt("level").ToString();
            slots[i].characterId = GlobalGameInfo.selfInfo.slots[curCharacter].character.characterId;
            slots[i].isCharacter = true;
            // frame needs at least five sprites: 0 for empty or unknown fractions, and 1 to 4 for
            // the fractions IdentifyFrame knows.
            slots[i].frame.sprite = frame[IdentifyFrame(GlobalGameInfo.selfInfo.slots[curCharacter].character.stats.GetEnum<GameEnums.Fraction>("fraction").ToString())];
        }

        void SetNonCharacterSlot(int i)
        {
            slots[i].nickname.text = string.Empty;
            slots[i].level.text = string.Empty;
            slots[i].characterId = -10;
            slots[i].isCharacter = false;
            slots[i].frame.sprite = frame[0];
            slots[i].avatar.sprite = emptyAva;
            slots[i].avatar.SetNativeSize();
        }

        public int SetActiveSlot()
        {
            int id = 0;
            for (int i = 0; i < slots.Length; i++)
            {
                // The last slot whose characterId matches the active id wins; with no match or no
                // selfInfo the result stays 0.
                if (GlobalGameInfo.selfInfo != null && GlobalGameInfo.selfInfo.activeCharacterId == slots[i].characterId)
                {
                    id = slots[i].idSlot;
                }
            }
            // idSlot is used as an array index, so each slot's idSlot must equal its position. For
            // example, an active character in the slot with idSlot 2 turns on slots[2] and returns
            // 2.
            slots[id].toggle.isOn = true;

            if (slots[id].isCharacter)
                SetCharacterButtons();
            else
                SetNonCharacterButtons();

            return id;
        }

        public void SetCharacterButtons()
        {
            createBtn.SetActive(false);
            selectBtn.SetActive(true);
            deleteBtn.SetActive(true);
        }

        public void SetNonCharacterButtons()
        {
            createBtn.SetActive(true);
            selectBtn.SetActive(false);
            deleteBtn.SetActive(false);
        }

        int IdentifyFrame(string fraction)
        {
            int frameIndex;
            switch (fraction)
            {
                case "hunter":
                    frameIndex = 1;
                    break;
                case "witch":
                    frameIndex = 2;
                    break;
                case "vampire":
                    frameIndex = 3;
                    break;
                case "werewolf":
                    frameIndex = 4;
                    break;
                default:
                    frameIndex = 0;
                    break;
            }
            return frameIndex;
        }
    }
}
