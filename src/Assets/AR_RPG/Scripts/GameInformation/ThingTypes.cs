/*
 * Item kinds as strings and as an enum; the enum adds None and All and types the paper doll slots.
 */
using System;

namespace Assets.AR_RPG.Scripts.GameInformation
{
    public class ThingTypes
    {
        public const string Resource = "resource";
        public const string Artifact = "artifact";
        public const string Weapon = "weapon";

        [Serializable]
        public enum Type
        {
            Resource,
            Artifact,
            Weapon,
            None,
            All
        }
    }
}
