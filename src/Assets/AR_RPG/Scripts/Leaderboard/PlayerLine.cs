/*
 * Holds the UI references for one leaderboard line, which LeaderboardController fills in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Leaderboard
{
    public class PlayerLine : MonoBehaviour
    {
        public GameObject outline;
        public Image icon;
        public Image shine;
        public Text place;
        public Text name;
        public Text record;
    }
}
