/*
 * Wraps radius-attack particle systems: the effect can be recolored or shown and hidden.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d
{
	public class RadiusAttackEffect : MonoBehaviour
	{
		public ParticleSystem[] particleSystems;

		public void SetColor(Color color)
		{
			if (particleSystems != null)
			{
				foreach (var ps in particleSystems)
				{
					var main = ps.main;
					main.startColor = new ParticleSystem.MinMaxGradient(color);
					// Each system restarts, so emission begins again with the new start color.
					ps.Stop();
					ps.Play();
				}
			}
		}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}
	}
}
