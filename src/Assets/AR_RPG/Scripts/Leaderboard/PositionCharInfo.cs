/*
 * Character data for one leaderboard position: identifiers, fraction, name, avatar url and level.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Leaderboard
{
	public class PositionCharInfo
    {
        public long objectId;
        public long characterId;
        public string fraction;
        public string name;
        public string avatarUrl;
        public int level;
    }
}
