/*
 * Tags a stash model with its stash type, whose name is its pool key.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Stash
{
	public class StashModel : MonoBehaviour, IPoolNameType
	{
		public StashInfo.StashType stashType;


		public string GetName()
		{
			return stashType.ToString();
		}
	}
}
