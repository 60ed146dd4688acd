/*
 * String keys naming character stats, from name and avatar to level, gold, combat values and state
 * flags such as dead or invisible.
 */
namespace Assets.AR_RPG.Scripts.GameInformation
{

    public static class StatNames
    {


        public const string sName = "name";
        public const string sAvatarUrl = "avatar_url";
        public const string sGroupName = "group_name";
        public const string iLevel = "level";
        public const string iGold = "gold";
        public const string iExperience = "exp";
        public const string iExperienceForNextLevel = "exp_for_next_level";
        public const string iHealth = "health";
        public const string iPhysDamage = "phys_damage";
        public const string iPhysDodgeChance = "phys_dodge_chance";
        public const string lGroupId = "group_id";
        public const string pMagicHitChance = "magic_hit_chance";
        public const string bIgnoreMagic = "ignore_magic";
        public const string bIsGroupOwner = "is_group_owner";
        public const string bIsDead = "is_dead";
        public const string bInvisible = "invisible";
        public const string bInLabyrinth = "in_labyrinth";
        public const string eSex = "sex";
        public const string enFraction = "fraction";

        /// <summary>
        /// Unlike the rest, sScreen is a static field rather than a const, so it can be reassigned
        /// at run time and callers read its current value instead of a compiled-in copy.
        /// </summary>
        public static string sScreen = "screen";

    }
}
