/*
 * Per-slot UI state; Slots marks an empty slot with characterId -10 and isCharacter false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class SlotInfo : MonoBehaviour
    {
        public long characterId;
        public int idSlot;
        public Toggle toggle;
        public Image frame;
        public Image avatar;
        public Text nickname;
        public Text level;       
        public bool isCharacter;
    }
}
