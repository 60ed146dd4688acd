/*
 * Plain data for one character as listed in a group's owner, participants and requests.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.AR_RPG.Scripts.Group
{
    public class Participant
    {
        public long objectId;
        public long characterId;
        public string fraction;
        public string name;
        public string avatarUrl;
        public int level;
    }
}
