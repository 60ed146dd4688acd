using Assets.AR_RPG.Scripts.DataFromApi;
using static Assets.AR_RPG.Scripts.GameEnums;
using Assets.AR_RPG.Scripts.Utils.Asset;
using Assets.AR_RPG.Scripts.Map3d.Objects;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using UnityEngine;
using UnityEngine.AI;
using static ServerTypes;
using Assets.AR_RPG.Scripts;

namespace Assets.Labyrinth.Scripts.Labyrinth.Objects
{
    public class Gate : LabyrinthObject
    {
        public override LabyrinthObject.Type typeObject { get { return LabyrinthObject.Type.Gate; } }
        
        /// <summary>
        /// Returns false when the character info, GlobalGameInfo.labyrinthData or haveGateKey is
        /// null. Otherwise the key flag decides.
        /// </summary>
        public override bool IsCanUse(CharInfo currentPlayerCharacterInfo)
        {
            if (currentPlayerCharacterInfo == null)
            {
                return false;
            }
            if (GlobalGameInfo.labyrinthData!=null)
            {
                if (GlobalGameInfo.labyrinthData.haveGateKey!=null)
                {
                    return GlobalGameInfo.labyrinthData.haveGateKey.Value;
                }
            }
            return false;
        }

        /// <summary>
        /// Does not recheck IsCanUse before asking the player to open the gate.
        /// </summary>
        public override void OnUsingObject(LabyrinthPlayer player)
        {
            player.OnOpenGate();
        }
    }
}
