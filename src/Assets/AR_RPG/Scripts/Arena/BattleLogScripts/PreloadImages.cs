/*
 * Empty component; attaching it adds no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena.BattleLogScripts
{
    public class PreloadImages : MonoBehaviour
    {
    }
}
