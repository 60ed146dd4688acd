/*
 * Holds the fraction key that CharacterCreator.SetFraction reads.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class FractionSelector : MonoBehaviour
    {
        public string fraction;
    }
}
