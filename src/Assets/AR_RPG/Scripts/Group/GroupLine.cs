/*
 * Holds a row's icon and three labels, which GroupController.ShowList fills for each group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class GroupLine : MonoBehaviour
    {
        [SerializeField]
        public Image avatar;
        [SerializeField]
        public Text name;
        [SerializeField]
        public Text leader;
        [SerializeField]
        public Text members;
    }
}
