/*
 * Reply listing a user's character slots, each with an index and a CharInfo, together with the
 * maximum slot count and the active character's id.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class SelfInfo : BaseReply
    {
        public class Slot
        {
            public int index;
            public CharInfo character;
        }

        public Slot[] slots;
        public int maxCount;
        public long activeCharacterId;
    }
}
