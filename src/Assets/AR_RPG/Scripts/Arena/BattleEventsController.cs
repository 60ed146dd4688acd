/*
 * Empty component with no fields or methods of its own.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena
{
    public class BattleEventsController : MonoBehaviour
    {
    }
}
