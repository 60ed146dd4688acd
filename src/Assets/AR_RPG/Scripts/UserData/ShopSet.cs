/*
 * Plain data for a shop entry: cost, id, name, description and icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class ShopSet
    {
        public int cost;
        public string description;
        public string id;
        public string name;
        public string icon;
    }
}
