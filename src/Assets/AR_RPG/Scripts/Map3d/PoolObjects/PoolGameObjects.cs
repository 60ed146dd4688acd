/*
 * Keeps one PoolObjectsBase per name from IPoolNameType.GetName. InitPool creates a pool for a
 * prefab's name only once. GetObjectFromPool hands out an object detached and active. ReturnObject
 * sends an object back to the pool of its name, and objects with an unknown name are ignored.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.PoolObjects
{

	public class PoolGameObjects<T> : MonoBehaviour where T : MonoBehaviour, IPoolNameType
	{
		public Dictionary<string, PoolObjectsBase<T>> poolsDictionary = new Dictionary<string, PoolObjectsBase<T>>();
		public int initPoolSize;
		public Transform rootPools;

		/// <summary>
		/// Hook run after a pool is created; by default it does nothing.
		/// </summary>
		protected virtual void InitPoolObjectsMonoBehaviour(PoolObjectsBase<T> pool)
		{

		}

		protected virtual void InitPool(T prefab)
		{
			var existingPool = GetPoolByName(prefab.GetName());
			// A second prefab with the same name is skipped and the first pool is kept.
			if (existingPool == null)
			{
				var pool = new PoolObjectsBase<T>();
				pool.initPoolSize = initPoolSize;
				pool.prefab = prefab;
				pool.rootPool = rootPools;
				pool.InitPool();
				InitPoolObjectsMonoBehaviour(pool);
				poolsDictionary.Add(prefab.GetName(), pool);
			}

		}

		public T GetObjectFromPool(string namePool)
		{
			PoolObjectsBase<T> pool = null;
			T obj = null;
			pool = GetPoolByName(namePool);
			if (pool != null)
			{
				obj = pool.GetObject();
			}
			else
			{
				// With no pool for the name, null is returned after the log.
				Debug.Log("Dont find char");
				return null;
			}
			// A taken object leaves the pool root and is switched on.
			obj.transform.SetParent(null);
			obj.gameObject.SetActive(true);
			return obj;
		}

		private PoolObjectsBase<T> GetPoolByName(string poolName)
		{
			PoolObjectsBase<T> pool = null;
			poolsDictionary.TryGetValue(poolName, out pool);
			return pool;
		}

		public virtual void ReturnObject(T retObject)
		{
			var pool = GetPoolByName(retObject.GetName());
			if (pool != null)
			{
				pool.ReturnObject(retObject);
			}
		}
	}
}
