/*
 * Holds an achievement's name, description, id and stat name, plus three fixed levels. Each level
 * has a value and an award, given as a list of alternatives that each carry an item-level range.
 */
namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class AchievementInfo
    {
        public class ItemsLevel
        {
            /// <summary>
            /// The two ends of an item-level range, from and to.
            /// </summary>
            public int from;
            public int to;
        }

        public class OneOf
        {
            public ItemsLevel itemsLevel;
        }

        public class Award
        {
            public OneOf[] oneOf;
        }

        public class LevelUp
        {
            public Award award;
            public int value;
        }

        public class Level
        {
            public LevelUp level1;
            public LevelUp level2;
            public LevelUp level3;
        }

        public string description;
        public string id;
        public Level levels;
        public string name;
        public string stat;
    }
}
