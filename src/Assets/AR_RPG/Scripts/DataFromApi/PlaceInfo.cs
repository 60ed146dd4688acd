/*
 * Holds a place's identity, position, template, dates, bonus, materials, founders and the keepers
 * assigned to it. Each keeper carries a character's fraction, sex, name, avatar, level, capture
 * time and group.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Scripts;
using LitJson;

namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class PlaceInfo
    {
        public class Keeper
        {
            public long objectId;

            public long characterId;
            public GameEnums.Fraction fraction;
            public GameEnums.Sex sex;
            public string name;
            public string avatarUrl;
            public int level;
            public long captureTime;

            /// <summary>
            /// Stays -1 unless the data sets it, which marks a keeper without a group value.
            /// </summary>
            public long groupId = -1;
        }

        /// <summary>
        /// Both dates default to -1 and keep that value when the data leaves them out.
        /// </summary>
        public long foundationDate = -1;

        public long commissioningDate = -1;

        public long objectId;
        public long entityId;
        public ServerTypes.GeoPosition position;
        public string name;
        public string templateId;
        public long staticId;
        public long refreshTime;
        public int bonus;

        public long age;

        public ServerTypes.ItemCountInfo[] materials;
        public ServerTypes.CharShortInfo[] founders;
        public ServerTypes.CharShortInfo foundationCharacter;

        public Keeper[] keepers;

        /// <summary>
        /// Left out by LitJson's mapper because of its JsonIgnore.
        /// </summary>
        [JsonIgnore]
        public bool isLost;
    }
}
