/*
 * A Unity component whose Start and Update methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.SelectKeepers
{
	public class FractionFlagUI : MonoBehaviour {
		void Start () {
			
		}
		void Update () {
			
		}
	}
}
