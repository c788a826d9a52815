using System.Collections.Generic;
using UnityEngine;

namespace Zaltarex.Collections
{
	/// <summary>
	/// Copies of one prefab, made ahead and reused. An inactive copy is free; borrowing one
	/// activates it and passes the borrow params to its IPoolable component's Activate, and the
	/// object goes back by deactivating itself (IPoolable.ReturnSelf). The copies are children of
	/// the pool, made on the first borrow (or on Awake when the prefab is already set) and
	/// increaseBy more at a time whenever none is free.
	/// </summary>
	public class GameObjectPool : MonoBehaviour
	{
		public GameObject pooledObjectPrefab;
		public int poolSize = 10;
		public int increaseBy = 5;

		protected readonly List<GameObject> pool = new List<GameObject>();

		/// <summary>Where BorrowNext looks first.</summary>
		private int nextIndex;

		protected void Awake()
		{
			if (pooledObjectPrefab != null)
			{
				Fill();
			}
		}

		/// <summary>The first free object; the pool grows if none is free.</summary>
		public T Borrow<T>(params object[] activateParams) where T : IPoolable
		{
			Fill();
			foreach (var go in pool)
			{
				if (go != null && !go.activeSelf)
				{
					return ActivateComponent<T>(go, activateParams);
				}
			}
			var first = pool.Count;
			Grow(Mathf.Max(1, increaseBy));
			return ActivateComponent<T>(pool[first], activateParams);
		}

		/// <summary>
		/// The objects in turn, round the pool, whether in use or not: when all are in use the one
		/// borrowed longest ago is taken again. Destroyed objects are skipped.
		/// </summary>
		public T BorrowNext<T>(params object[] activateParams) where T : IPoolable
		{
			Fill();
			for (var i = 0; i < pool.Count; i++)
			{
				var go = pool[nextIndex];
				nextIndex = (nextIndex + 1) % pool.Count;
				if (go != null)
				{
					return ActivateComponent<T>(go, activateParams);
				}
			}
			return default(T);
		}

		/// <summary>
		/// A free object picked at random; tries up to timesToCheckForUnused picks and returns
		/// null if all of them were in use.
		/// </summary>
		public T BorrowRandom<T>(int timesToCheckForUnused, params object[] activateParams) where T : IPoolable
		{
			Fill();
			for (var i = 0; i < timesToCheckForUnused; i++)
			{
				var go = pool[Random.Range(0, pool.Count)];
				if (go != null && !go.activeSelf)
				{
					return ActivateComponent<T>(go, activateParams);
				}
			}
			return default(T);
		}

		/// <summary>Returns every object in use.</summary>
		public virtual void ReturnAll()
		{
			foreach (var go in pool)
			{
				if (go == null || !go.activeSelf)
				{
					continue;
				}
				var poolable = go.GetComponent<IPoolable>();
				if (poolable != null)
				{
					poolable.ReturnSelf();
				}
				else
				{
					go.SetActive(false);
				}
			}
		}

		public virtual bool HasActiveObjects()
		{
			foreach (var go in pool)
			{
				if (go != null && go.activeSelf)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Activates the object, then its component T with the borrow params.</summary>
		protected virtual T ActivateComponent<T>(GameObject go, params object[] activateParams) where T : IPoolable
		{
			go.SetActive(true);
			var component = go.GetComponent<T>();
			component.Activate(activateParams);
			return component;
		}

		/// <summary>Makes the first poolSize copies, once.</summary>
		private void Fill()
		{
			if (pool.Count == 0)
			{
				Grow(Mathf.Max(1, poolSize));
			}
		}

		private void Grow(int count)
		{
			for (var i = 0; i < count; i++)
			{
				var go = Instantiate(pooledObjectPrefab, transform);
				go.SetActive(false);
				pool.Add(go);
			}
		}
	}
}
