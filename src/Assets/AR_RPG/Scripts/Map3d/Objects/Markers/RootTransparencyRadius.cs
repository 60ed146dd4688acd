/*
 * Holds only a minimum radius value set in the inspector.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
	public class RootTransparencyRadius : MonoBehaviour
	{
		public float minRadius;
	}
}
