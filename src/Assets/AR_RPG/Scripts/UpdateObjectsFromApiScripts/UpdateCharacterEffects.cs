/*
 * Creating an instance registers a per-tick listener. On every tick that listener counts down each
 * character's timed effect durations by unscaled frame time and clamps them at zero.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts
{
	public class UpdateCharacterEffects
	{
		public UpdateCharacterEffects()
		{
			UnityCallbackUpdate.AddListener(OnUpdate);
		}

		void OnUpdate(UnityCallbackUpdate obj)
		{
			UpdateCharactersTimedEffects();
		}

		void UpdateCharactersTimedEffects()
		{
			// Unscaled time keeps effects counting down while Time.timeScale is zero.
			var deltaTime = Time.unscaledDeltaTime;
			var values = GlobalGameInfo.dictCharactersInfo.Values;
			foreach (var info in values)
			{
				if (info != null && info.timedEffects != null)
				{
					for (int i = 0; i < info.timedEffects.Length; i++)
					{
						var timer = info.timedEffects[i];
						timer.duration -= deltaTime;
						// Clamping means an expired effect reads exactly 0 rather than a negative
						// time.
						if (timer.duration < 0)
						{
							timer.duration = 0;
						}
					}
				}
			}
		}
	}
}
