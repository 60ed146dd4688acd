using UnityEngine;

namespace Assets.AR_RPG.Scripts.StartScene
{
    /// <summary>
    /// Empty component.
    /// </summary>
    public class WindowInfo:MonoBehaviour
    {
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
    }
}
