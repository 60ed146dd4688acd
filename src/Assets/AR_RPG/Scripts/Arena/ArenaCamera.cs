/*
 * Camera component whose Start and Update do nothing.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena {
    public class ArenaCamera : MonoBehaviour {
        void Start() {
        }

        void Update() {

        }
    }
}
