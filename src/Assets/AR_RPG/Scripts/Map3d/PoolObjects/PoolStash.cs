/*
 * Builds one pool for each stash model on Awake; each pool is keyed by its stash type.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Utils.Asset;

namespace Assets.AR_RPG.Scripts.Map3d.PoolObjects
{
	public class PoolStash : PoolGameObjects<StashMarker>
	{
		public ModelsAssets models;

		private void Awake()
		{
			foreach (var model in models.stashModels)
			{
				InitPool(model);
			}
		}
	}
}
