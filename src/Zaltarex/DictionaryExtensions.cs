using System.Collections.Generic;

namespace Zaltarex
{
	public static class DictionaryExtensions
	{
		/// <summary>
		/// Returns the collection stored under the key, creating and storing an empty one first if
		/// there is none.
		/// </summary>
		public static C EnsureCollectionForKey<K, V, C>(this Dictionary<K, C> dictionary, K key) where C : ICollection<V>, new()
		{
			C collection;
			if (!dictionary.TryGetValue(key, out collection))
			{
				collection = new C();
				dictionary[key] = collection;
			}
			return collection;
		}

		public static List<V> EnsureListForKey<K, V>(this Dictionary<K, List<V>> dictionary, K key)
		{
			return dictionary.EnsureCollectionForKey<K, V, List<V>>(key);
		}
	}
}
