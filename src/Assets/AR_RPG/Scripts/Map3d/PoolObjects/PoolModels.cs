using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.Asset;

namespace Assets.AR_RPG.Scripts.Map3d.PoolObjects
{
	public class PoolModels : PoolGameObjects<CharacterModel>
	{
		public ModelsAssets models;

		private void Awake()
		{
			InitPool();
		}

		private void InitPool()
		{
			foreach (var model in models.models)
			{
				InitPool(model);
			}
		}

		protected override void InitPoolObjectsMonoBehaviour(PoolObjectsBase<CharacterModel> pool)
		{
			foreach (var stackObject in pool.stackObjects)
			{
				stackObject.Init();
			}
		}

		/// <summary>
		/// Pools character models, one for each entry of the models asset, keyed by fraction and
		/// sex names joined with "_". Each pre-created model is initialized when its pool is built.
		/// </summary>
		public CharacterModel GetObjectFractionAndSex(GameEnums.Fraction fraction, GameEnums.Sex sex)
		{
			return GetObjectFromPool(fraction + "_" + sex);
		}
	}
}
