/*
 * String constants for fraction names, spelled like the GameEnums.Fraction members, and terms for
 * looking up fraction descriptions.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts
{
    public class GlobalFraction : MonoBehaviour
    {
        public const string hunter = "hunter";
        public const string witch = "witch";
        public const string werewolf = "werewolf";
        public const string vampire = "vampire";
        public const string undead = "undead";

        /// <summary>
        /// Each term is the FractionDescription prefix, a slash and the fraction name.
        /// </summary>
        public const string termHunterDescription = "FractionDescription/hunter";
        public const string termWitchDescription = "FractionDescription/witch";
        public const string termWerewolfDescription = "FractionDescription/werewolf";
        public const string termVampireDescription = "FractionDescription/vampire";
    }
}
