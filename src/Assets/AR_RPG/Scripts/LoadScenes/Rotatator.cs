/*
 * Spins the object about its Z axis in the negative direction at speed degrees per second; a speed
 * of 90 gives a quarter turn each second.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.LoadScenes
{
    public class Rotatator : MonoBehaviour
    {

        public float speed;

        void Update()
        {
            transform.Rotate(Vector3.back * Time.deltaTime * speed);
        }
    }
}
