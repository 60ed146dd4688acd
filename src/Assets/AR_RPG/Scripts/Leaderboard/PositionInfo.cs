/*
 * One leaderboard row: its position, the character, and the counters that the different sort types
 * display.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Leaderboard
{
	public class PositionInfo
    {
        public int pos;
        public PositionCharInfo character;
        public int wins;
        public int capturePlaces;
        public int stashes;
        public int arenaBattles;
        public int arenaBattleWins;
    }

}
