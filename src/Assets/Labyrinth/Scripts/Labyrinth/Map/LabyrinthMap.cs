/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

namespace Assets.Labyrinth.Scripts.Labyrinth.Map
{
    
    public class LabyrinthMap : MonoBehaviour
    {
    }
}
