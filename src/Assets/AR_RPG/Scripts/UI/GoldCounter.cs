/*
 * Shows the player's gold in a text field. The component registers for stat updates in Awake and
 * unregisters in OnDestroy. Only player updates that contain a "gold" value change the text.
 */
using Assets.AR_RPG.Scripts.UI.UpdateEvents;
using Assets.AR_RPG.Scripts.Utils.StatsUtils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    public class GoldCounter : MonoBehaviour, IListenerCharUpdate
    {
        [SerializeField]
        private Text moneyText; 

        public bool isUpdateStatToInit
        {
            get { return true; }
        }

        public void OnCharUpdate(long objectId, StatsCollection stats)
        {
        }

        public void OnPlayerCharUpdate(long objectId, StatsCollection stats)
        {
            // Updates without "gold" leave the shown amount as it was.
            var gold = stats.GetInt("gold");

            if (gold != null)
            {
                UpdateGoldCount(gold.Value);
            }
        }

        void Awake()
        {
            UpdateEvents.UpdateStateHandler.AddListener(this);
        }

        private void OnDestroy()
        {
            UpdateEvents.UpdateStateHandler.RemoveListener(this);
        }

        private void UpdateGoldCount(int count)
        {
            moneyText.text = count.ToString();
        }


    }

}
