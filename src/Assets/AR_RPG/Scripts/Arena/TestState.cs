using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena
{
    /// <summary>
    /// This class has no behaviour.
    /// </summary>
    public class TestState : MonoBehaviour
    {
        // Use this for initialization
        void Start () {
		
        }
	
        // Update is called once per frame
        void Update () {
		
        }
    }
}
