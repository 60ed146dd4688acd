/*
 * Adds a leader label and two button objects to the fields inherited from AboutGroup; nothing here
 * sets them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class InfoAboutGroup :AboutGroup
    {
        [SerializeField]
        public Text leader;
        [SerializeField]
        public GameObject btnOwner;
        [SerializeField]
        public GameObject btnMember;
    }
}
