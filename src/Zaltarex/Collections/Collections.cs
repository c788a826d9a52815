/*
 * Ordered containers, object-pooling helpers, a ring-buffer queue and serialization wrappers for
 * Unity. OrderedMap and OrderedSet pair a Dictionary, which finds an entry, with a LinkedList,
 * which keeps insertion order; each dictionary entry points at its list node, so removing by key
 * unlinks the node without a search, while positional access walks the list from the head.
 * PoolableTransform and PoolableSprite read activation parameters by position, and each returns
 * the next unread index so a subclass continues where its base stopped. PoolCollection forwards
 * borrow calls to GameObjectPool components found under it. RandomAccessQueue is a fixed-capacity
 * ring buffer that drops its oldest item when full, and SerializableDictionaryBase copies itself
 * into parallel key and value arrays before Unity serializes it and rebuilds from them afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zaltarex;
using Zaltarex.Collections;
using Zaltarex.Utils;
using Object = UnityEngine.Object;

namespace Zaltarex.Collections
{
	/// <summary>
	/// Enumerates and indexes by key, as an IList&lt;TKey&gt;; values are reached by key or through
	/// GetValueAtIndex. Every mutating method updates mapping and order together, so each key in
	/// mapping points to the node in order that holds that key.
	/// </summary>
	public class OrderedMap<TKey, TValue> : IList<TKey>, IList
	{
		private Dictionary<TKey, LinkedListNode<KeyValue<TKey, TValue>>> mapping;
		private LinkedList<KeyValue<TKey, TValue>> order;

		public OrderedMap()
		{
			mapping = new Dictionary<TKey, LinkedListNode<KeyValue<TKey, TValue>>>();
			order = new LinkedList<KeyValue<TKey, TValue>>();
		}

		public OrderedMap(int capacity)
		{
			mapping = new Dictionary<TKey, LinkedListNode<KeyValue<TKey, TValue>>>(capacity);
			order = new LinkedList<KeyValue<TKey, TValue>>();
		}

		/// <summary>
		/// The collection is enumerated twice, once by Count() to size the dictionary and once to
		/// fill the list, and then each node is indexed by its key.
		/// </summary>
		public OrderedMap(IEnumerable<KeyValue<TKey, TValue>> collection)
		{
			mapping = new Dictionary<TKey, LinkedListNode<KeyValue<TKey, TValue>>>(collection.Count());
			order = new LinkedList<KeyValue<TKey, TValue>>(collection);

			var node = order.First;
			while (node != null)
			{
				mapping[node.Value.Key] = node;
				node = node.Next;
			}
		}

		public TKey this[int index]
		{
			get
			{
				// GetNodeAt returns First for a negative index because its loop never runs, so the
				// index < 0 check is what rejects it; for example, index -1 on a non-empty map
				// would otherwise give the first key.
				LinkedListNode<KeyValue<TKey, TValue>> node = GetNodeAt(index);
				if (node == null || index < 0)
					throw new IndexOutOfRangeException("Attempt to get index " + index + " when Count is " + Count);
				return node.Value.Key;
			}
			set { throw new NotSupportedException(); }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Reading a missing key throws from the dictionary lookup. Writing goes through Add, so a
		/// new key is appended and an existing key keeps its position with a new value.
		/// </summary>
		public TValue this[TKey key]
		{
			get { return mapping[key].Value.Value; }
			set { Add(key, value); }
		}

		/// <summary>
		/// Number of values in the map
		/// </summary>
		public int Count { get { return mapping.Count; } }

		public bool IsReadOnly { get { return false; } }
		public bool IsFixedSize { get { return false; } }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return null; } }

		public bool AddIfNotContains(TKey key, TValue value)
		{
			if (Contains(key))
				return false;
			UnsafeAdd(key, value);
			return true;
		}

		/// <summary>
		/// An existing key is updated in place rather than moved to the end.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			if (Contains(key))
				Set(key, value);
			else
				UnsafeAdd(key, value);
		}

		/// <summary>
		/// Appends without checking for the key, so the caller must know it is absent, as
		/// AddIfNotContains and Add check before calling.
		/// </summary>
		public void UnsafeAdd(TKey key, TValue value)
		{
			mapping[key] = order.AddLast(new KeyValue<TKey, TValue>(key, value));
		}

		/// <summary>
		/// The value is replaced inside the existing node, so the entry keeps its position; a
		/// missing key throws from the dictionary lookup.
		/// </summary>
		public void Set(TKey key, TValue value)
		{
			var node = mapping[key];
			node.Value.Value = value;
		}

		public TValue GetValue(TKey key)
		{
			return mapping[key].Value.Value;
		}

		public TValue GetValueAtIndex(int index)
		{
			LinkedListNode<KeyValue<TKey, TValue>> node = GetNodeAt(index);
			if (node == null || index < 0)
				throw new IndexOutOfRangeException("Attempt to get index " + index + " when Count is " + Count);
			return node.Value.Value;
		}

		/// <summary>
		/// Costs a walk of index steps to find the node; after that, both stores drop the entry in
		/// constant time.
		/// </summary>
		public void RemoveAt(int index)
		{
			LinkedListNode<KeyValue<TKey, TValue>> node = GetNodeAt(index);
			if (node == null || index < 0)
				throw new IndexOutOfRangeException("Attempt to remove at index " + index + " when Count is " + Count);

			mapping.Remove(node.Value.Key);
			order.Remove(node);
		}

		/// <summary>
		/// Same as RemoveAt, but hands back the removed key and value pair.
		/// </summary>
		public KeyValue<TKey, TValue> PopAt(int index)
		{
			LinkedListNode<KeyValue<TKey, TValue>> node = GetNodeAt(index);
			if (node == null || index < 0)
				throw new IndexOutOfRangeException("Attempt to remove at index " + index + " when Count is " + Count);

			KeyValue<TKey, TValue> value = node.Value;

			mapping.Remove(value.Key);
			order.Remove(node);

			return value;
		}

		public bool RemoveIfContains(TKey key)
		{
			if (!Contains(key))
				return false;

			LinkedListNode<KeyValue<TKey, TValue>> node = mapping[key];

			mapping.Remove(key);
			order.Remove(node);

			return true;
		}

		/// <summary>
		/// Any exception from the lookup, such as a missing key, is rethrown as
		/// InvalidOperationException, so this either returns true or throws and never returns
		/// false.
		/// </summary>
		public bool Remove(TKey key)
		{
			try
			{
				LinkedListNode<KeyValue<TKey, TValue>> node = mapping[key];

				mapping.Remove(key);
				order.Remove(node);
			}
			catch
			{
				throw new InvalidOperationException("Attempt to remove not existing value! " + key);
			}

			return true;
		}

		public void Remove(object value)
		{
			Remove((TKey)value);
		}

		public void Clear()
		{
			mapping.Clear();
			order.Clear();
		}

		public bool Contains(TKey key)
		{
			return mapping.ContainsKey(key);
		}

		public bool Contains(object value)
		{
			return Contains((TKey)value);
		}

		/// <summary>
		/// Walks the list with Equals rather than using the dictionary, so the cost grows with the
		/// position; the result is -1 when the key is absent.
		/// </summary>
		public int IndexOf(TKey key)
		{
			var index = 0;
			var node = order.First;
			while (node != null)
			{
				if (key.Equals(node.Value.Key))
					return index;

				node = node.Next;
				index++;
			}
			return -1;
		}

		public int IndexOf(object key)
		{
			return IndexOf((TKey)key);
		}

		public void Insert(int index, TKey key, TValue value)
		{
			// An existing key is removed first, so the index counts positions after that removal,
			// not before it. It is checked before the removal, so a bad index loses no entry.
			bool hasKey = Contains(key);
			if (index < 0 || index > (hasKey ? Count - 1 : Count))
				throw new IndexOutOfRangeException("Attempt to insert at index " + index + " when Count is " + Count);

			if (hasKey)
				Remove(key);

			var keyValue = new KeyValue<TKey, TValue>(key, value);

			//special case for index 0, no node before
			if (index == 0)
			{
				mapping[key] = order.AddFirst(keyValue);
			}
			else
			{
				// The new entry goes after the node at index - 1. For example, with keys A, B, C,
				// Insert(2, A, v) passes the check because the limit is 2, the removal leaves B,
				// C, the node at 1 is C, and the order becomes B, C, A.
				var node = GetNodeAt(index - 1);
				mapping[key] = order.AddAfter(node, keyValue);
			}
		}

		// IEnumerable
		public IEnumerator<TKey> GetEnumerator()
		{
			var node = order.First;
			while (node != null)
			{
				// next is read before yielding, so the caller may remove the current entry and the
				// walk still continues with the entry that followed it.
				var next = node.Next;
				yield return node.Value.Key;

				// When the yielded entry was the last one, Next is read again after the caller
				// resumes, so an entry appended at that moment is still visited.
				if (next == null)
				{
					next = node.Next;
				}
				node = next;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The non-generic enumerator yields keys, like the generic one and the indexer.
			return GetEnumerator();
		}

		/// <summary>
		/// Stops after index steps or at the end of the list, so it returns null when index &gt;=
		/// Count and returns First when index &lt;= 0.
		/// </summary>
		private LinkedListNode<KeyValue<TKey, TValue>> GetNodeAt(int index)
		{
			var node = order.First;
			for (var i = 0; node != null && i < index; node = node.Next, i++) ;
			return node;
		}

		/// <summary>
		/// A key alone carries no value, so the list-style Add and Insert overloads throw; entries
		/// are added with the key and value overloads.
		/// </summary>
		public void Add(TKey key)
		{
			throw new NotSupportedException();
		}

		public int Add(object value)
		{
			throw new NotSupportedException();
		}

		public void Insert(int index, TKey key)
		{
			throw new NotSupportedException();
		}

		public void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Copying into arrays throws, so code that copies through ICollection&lt;T&gt;.CopyTo, as
		/// the List&lt;T&gt; constructor does, cannot take this map.
		/// </summary>
		public void CopyTo(TKey[] array, int arrayIndex)
		{
			throw new NotSupportedException();
		}

		public void CopyTo(Array array, int index)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Uses the same dictionary and linked-list pairing as OrderedMap, with each item serving as
	/// its own key. Unlike the map, Add throws on a duplicate instead of overwriting.
	/// </summary>
	public class OrderedSet<T> : IList<T>, IList
	{
		private Dictionary<T, LinkedListNode<T>> mapping;
		private LinkedList<T> order;

		public OrderedSet()
		{
			mapping = new Dictionary<T, LinkedListNode<T>>();
			order = new LinkedList<T>();
		}

		public OrderedSet(IEnumerable<T> collection)
		{
			// The collection is enumerated twice, once to size the dictionary and once to build
			// the list.
			mapping = new Dictionary<T, LinkedListNode<T>>(collection.Count());
			order = new LinkedList<T>(collection);

			var node = order.First;
			while (node != null)
			{
				mapping[node.Value] = node;
				node = node.Next;
			}
		}

		public T this[int index]
		{
			get
			{
				var node = GetNodeAt(index);
				if (node == null || index < 0)
					throw new IndexOutOfRangeException("Attempt to get index " + index + " when Count is " + Count);
				return node.Value;
			}
			set
			{
				var node = GetNodeAt(index);
				if (node == null || index < 0)
					throw new IndexOutOfRangeException("Attempt to set index " + index + " when Count is " + Count);
				// The mapping is rekeyed with the node, so Contains finds the new value and not the
				// old one.
				mapping.Remove(node.Value);
				node.Value = value;
				mapping[value] = node;
			}
		}

		/// <summary>
		/// The non-generic setter casts to T, so a value of another type throws
		/// InvalidCastException.
		/// </summary>
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (T)value; }
		}

		/// <summary>
		/// Finds a position by walking the list with Equals, not through the dictionary, and
		/// returns -1 when the item is absent; IndexOf relies on this.
		/// </summary>
		public int this[T item]
		{
			get
			{
				var index = 0;
				var node = order.First;
				while (node != null)
				{
					if (item.Equals(node.Value))
						return index;

					node = node.Next;
					index++;
				}
				return -1;
			}
		}

		/// <summary>
		/// Number of objects in the set
		/// </summary>
		public int Count { get { return mapping.Count; } }

		public bool IsReadOnly { get { return false; } }
		public bool IsFixedSize { get { return false; } }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return null; } }

		public bool AddIfNotContains(T item)
		{
			if (Contains(item))
				return false;

			UnsafeAdd(item);
			return true;
		}

		/// <summary>
		/// Throws on a duplicate, where AddIfNotContains returns false and UnsafeAdd does no check
		/// at all.
		/// </summary>
		public void Add(T item)
		{
			if (Contains(item))
				throw new InvalidOperationException("Attempt to add duplicate value! " + item);

			UnsafeAdd(item);
		}


		public int Add(object value)
		{
			Add((T)value);
			// Returns the index of the added item, which is the last one.
			return Count - 1;
		}

		/// <summary>
		/// The caller must know the item is absent, because nothing here checks for it.
		/// </summary>
		public void UnsafeAdd(T item)
		{
			mapping[item] = order.AddLast(item);
		}

		public void RemoveAt(int index)
		{
			var node = GetNodeAt(index);
			if (node == null || index < 0)
				throw new IndexOutOfRangeException("Attempt to remove at index " + index + " when Count is " + Count);

			mapping.Remove(node.Value);
			order.Remove(node);
		}

		public T PopAt(int index)
		{
			var node = GetNodeAt(index);
			if (node == null || index < 0)
				throw new IndexOutOfRangeException("Attempt to remove at index " + index + " when Count is " + Count);

			var value = node.Value;

			mapping.Remove(value);
			order.Remove(node);

			return value;
		}

		public bool RemoveIfContains(T item)
		{
			if (!Contains(item))
				return false;

			LinkedListNode<T> node = mapping[item];

			mapping.Remove(item);
			order.Remove(node);

			return true;
		}

		/// <summary>
		/// Any failure in the lookup is rethrown as InvalidOperationException, so a successful call
		/// always returns true.
		/// </summary>
		public bool Remove(T item)
		{
			try
			{
				LinkedListNode<T> node = mapping[item];

				mapping.Remove(item);
				order.Remove(node);
			}
			catch
			{
				throw new InvalidOperationException("Attempt to remove not existing value! " + item);
			}

			return true;
		}

		public void Remove(object value)
		{
			Remove((T)value);
		}

		public void Clear()
		{
			mapping.Clear();
			order.Clear();
		}

		public bool Contains(T item)
		{
			return mapping.ContainsKey(item);
		}

		public bool Contains(object value)
		{
			return Contains((T)value);
		}

		public int IndexOf(T item)
		{
			return this[item];
		}

		public int IndexOf(object item)
		{
			return this[(T)item];
		}

		// IEnumerable
		public IEnumerator<T> GetEnumerator()
		{
			var node = order.First;
			while (node != null)
			{
				// next is read before yielding, so removing the current item during enumeration
				// does not end the walk; if the item was last, Next is read again after resuming,
				// so an item appended at that moment is still visited.
				var next = node.Next;
				yield return node.Value;

				if (next == null)
				{
					next = node.Next;
				}

				node = next;
			}
		}

		/// <summary>
		/// Unlike the generic enumerator, this uses LinkedList's own enumerator, which throws if
		/// the set changes during enumeration.
		/// </summary>
		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return order.GetEnumerator();
		}

		/// <summary>
		/// Enumerable.Reverse buffers every item when enumeration starts, so changes made after
		/// that point are not seen.
		/// </summary>
		public IEnumerable<T> Reverse()
		{
			return order.Reverse();
		}

		/// <summary>
		/// Returns First for a negative index and null past the end, so callers check both cases.
		/// </summary>
		private LinkedListNode<T> GetNodeAt(int index)
		{
			var node = order.First;
			for (var i = 0; node != null && i < index; node = node.Next, i++) ;
			return node;
		}

		public void Insert(int index, T item)
		{
			throw new NotSupportedException();
		}

		public void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			throw new NotSupportedException();
		}

		public void CopyTo(Array array, int index)
		{
			throw new NotSupportedException();
		}
	}

	public class PoolableSprite : PoolableTransform
	{
		/// <summary>
		/// SpriteRenderer whose sprite, sorting layer and transform are reset on each activation.
		/// </summary>
		public SpriteRenderer image;

		/// <summary>
		/// Expects the base parameters, then a Sprite and a RuntimeAnimatorController, then an
		/// optional sorting layer name and an optional sorting order. For example, (position, 45f,
		/// sprite, controller, "FX", 3) reads indices 0 to 1 in the base and 2 to 5 here, and
		/// returns 6.
		/// </summary>
		public override int Activate(params object[] activateParams)
		{
			// The base call must come first, because its return value tells where the sprite
			// parameters start.
			var index = base.Activate(activateParams);
			//Component reset
			image.transform.ResetTransform();

			//Unpack params
			image.sprite = (Sprite)activateParams[index++];

			// The controller slot must always be passed, even as null, because the values after it
			// are read by position.
			var runtimeController = (RuntimeAnimatorController)activateParams[index++];
			if (Animator != null)
				Animator.runtimeAnimatorController = runtimeController;

			if (activateParams.Length > index)
			{
				image.sortingLayerName = (string)activateParams[index++];

				// A sorting order is read only when a sorting layer name comes before it.
				if (activateParams.Length > index)
				{
					image.sortingOrder = (int)activateParams[index++];
				}
			}

			return index;
		}

	}

	public class PoolableTransform : ZaltarexBehaviour, IPoolable
	{
		/// <summary>
		/// Returning to the pool is just deactivating the GameObject.
		/// </summary>
		public virtual void ReturnSelf()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Returns the index after the last parameter it consumed, so overrides continue reading
		/// from there.
		/// </summary>
		public virtual int Activate(params object[] activateParams)
		{
			float definedRotation = 0;
			int index = 0;

			//Assume at least 1 activate param (position vector)
			var position = (Vector2)activateParams[index++];

			if (activateParams.Length > index)
			{
				//Unpack params
				var rotationParam = activateParams[index];
				// The second parameter counts as the rotation only if it is a boxed float; a boxed
				// int such as 90 is left unread and stays at index 1 for the subclass.
				if (rotationParam is float)
				{
					index++;
					definedRotation = (float)rotationParam;
				}
			}

			// The Vector2 converts to a Vector3 with z set to 0.
			transform.position = position;

			//Component reset
			transform.localRotation = Quaternion.Euler(0, 0, definedRotation);
			var localScale = transform.localScale;
			// A rotation beyond ±90 degrees, for example 180, would show the object upside down,
			// so its y scale is made negative to mirror it back. Using Abs in both branches means
			// a flip left over from an earlier activation is undone.
			if (definedRotation > 90 || definedRotation < -90)
			{
				localScale.y = -Mathf.Abs(localScale.y);
			}
			else
			{
				localScale.y = Mathf.Abs(localScale.y);
			}
			transform.localScale = localScale;

			return index;
		}
	}

	/// <summary>
	/// Object Collection - keep a collection of GameObjectPools,
	/// for polymorphic borrowing(when type is not known at compile time)
	/// </summary>
	public class PoolCollection : MonoBehaviour
	{
		/// <summary>
		/// Replaced in Awake by the GameObjectPool components on this object and its active
		/// children; poolIndex in the borrow methods indexes this array.
		/// </summary>
		public GameObjectPool[] pools;

		protected void Awake()
		{
			pools = GetComponentsInChildren<GameObjectPool>();
		}

		public void ReturnAll()
		{
			foreach (var pool in pools)
			{
				pool.ReturnAll();
			}
		}

		public bool HasActiveObjects()
		{
			foreach (var pool in pools)
			{
				if (pool.HasActiveObjects())
					return true;
			}
			return false;
		}

		/// <summary>
		/// Borrow a random object from the poolIndex specified pool - 
		/// If a non-returned object can't be found in "timesToCheckForUnused" tries, method would return null.
		/// The pools counts from the bottom of the component
		/// </summary>
		public T BorrowRandom<T>(int poolIndex, int timesToCheckForUnused, params object[] activateParams) where T : IPoolable
		{
			// An out-of-range poolIndex throws IndexOutOfRangeException from the array before any
			// pool is called.
			return pools[poolIndex].BorrowRandom<T>(timesToCheckForUnused, activateParams);
		}

		/// <summary>
		/// Loans the next valid pooled object (skips over inactive Objects).
		/// The pools counts from the bottom of the component.
		/// </summary>
		/// <returns>The borrow.</returns>
		/// <param name="poolIndex">Pool index.</param>
		public T BorrowNext<T>(int poolIndex, params object[] activateParams) where T : IPoolable
		{
			return pools[poolIndex].BorrowNext<T>(activateParams);
		}

		public T Borrow<T>(int poolIndex, params object[] activateParams) where T : IPoolable
		{
			return pools[poolIndex].Borrow<T>(activateParams);
		}
	}

	/// <summary>
	/// Random access queue. Allows enumeration by index if needed.
	/// </summary>
	public class RandomAccessQueue<T>
	{
		/// <summary>
		/// Ring buffer of fixed length; first is the slot of the oldest item and last is the slot
		/// of the newest, both inclusive.
		/// </summary>
		private T[] queue;
		private int first;
		private int last;
		/// <summary>
		/// Needed because first == last means one item, so the indices alone cannot mark an empty
		/// queue.
		/// </summary>
		private bool isEmpty;

		/// <summary>
		/// The capacity never changes; with a capacity of 0, the first Enqueue throws when it
		/// writes to slot 0.
		/// </summary>
		public RandomAccessQueue(int capacity)
		{
			queue = new T[capacity];
			first = 0;
			last = 0;
			isEmpty = true;
		}

		/// <summary>
		/// Index 0 is the oldest item, and the range check is against the capacity, not Count.
		/// </summary>
		public T this[int index]
		{
			get
			{
				index = GetIndexInQueue(index);
				return queue[index];
			}
			set
			{
				index = GetIndexInQueue(index);
				queue[index] = value;
			}
		}

		public int Count
		{
			get
			{
				if (isEmpty)
					return 0;


				int count = last - first + 1;
				//index made a circle
				if (count <= 0)
					count += queue.Length;

				return count;
			}
		}

		public bool IsReadOnly { get { return false; } }
		public bool IsFixedSize { get { return true; } }
		public bool IsSynchronized { get { return false; } }

		public void Enqueue(T item)
		{
			// The first item is written at last without advancing it, keeping first == last for a
			// single item.
			if (isEmpty)
				isEmpty = false;
			else
			{
				last = GetNextIndex(last);

				// When the queue is full, the oldest item is dropped by moving first forward. For
				// example, with capacity 3 holding a, b and c, enqueueing d moves last to 0, which
				// equals first, so first moves to 1 and the queue holds b, c and d.
				if (last == first)   //overload
				{
					first = GetNextIndex(first);
				}
			}

			queue[last] = item;
		}

		public T Dequeue()
		{
			if (isEmpty)
				throw new InvalidOperationException("Attempt to Dequeue when Queue is empty");

			// When the last item leaves, first is not advanced, so first == last still holds for
			// the next Enqueue, which writes at last without moving it.
			isEmpty = Count == 1;

			var dequeued = queue[first];
			if (!isEmpty)
			{
				first = GetNextIndex(first);
			}
			return dequeued;
		}

		private int GetIndexInQueue(int index)
		{
			if (index < 0 || index >= queue.Length)
			{
				throw new IndexOutOfRangeException("Attempt to get index " + index + " when Count is " + Count);
			}
			// For example, with capacity 4, first 3 and index 2, this gives (2 + 3) % 4 = 1.
			return (index + first) % queue.Length;
		}

		private int GetNextIndex(int index)
		{
			return ((index + 1) % queue.Length);
		}

		/// <summary>
		/// Only the indices are reset; the array still holds references to the old items until they
		/// are overwritten.
		/// </summary>
		public void Clear()
		{
			first = 0;
			last = 0;
			isEmpty = true;
		}
	}

}


namespace Zaltarex.Collections
{

	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	//INSTRUCTIONS - an array wrapper for inspector serialization
	//You may use public SerializableArray<YourTypeHere> array = new SerializableArray<YourTypeHere>(); okay!

	[System.Serializable]
	public class SerializableArray<T>
	{
		[SerializeField]
		protected T[] array;

		/// <summary>
		/// Starts as a non-null empty array, so Length and GetArray work before Unity fills the
		/// field.
		/// </summary>
		public SerializableArray()
		{
			array = new T[0];
		}

		public T this[int index]
		{
			get { return array[index]; }
			set { array[index] = value; }
		}

		public int Length { get { return array.Length; } }

		/// <summary>
		/// Returns the serialized array itself, so writes through it change this wrapper.
		/// </summary>
		public T[] GetArray()
		{
			return array;
		}

	}

	/// <summary>
	/// A tool for when you need Dictionary[ ] access and serializable, we recommend you consider Scriptable Objects though!
	/// </summary>
	public abstract class DrawableDictionary
	{ }

	/// <summary>
	/// _dict is the live store and is created only when something writes to it, so readers treat
	/// null as empty. _keys and _values hold the data only between serialization and
	/// deserialization.
	/// </summary>
	[System.Serializable]
	public class SerializableDictionaryBase<TKey, TValue> : DrawableDictionary, IDictionary<TKey, TValue>, ISerializationCallbackReceiver
	{
		[System.NonSerialized]
		private System.Collections.Generic.Dictionary<TKey, TValue> _dict;

		/// <summary>
		/// _keys and _values are parallel arrays: _keys[i] is stored with _values[i].
		/// </summary>
		[SerializeField]
		private TKey[] _keys;

		[SerializeField]
		private TValue[] _values;

		#region IDictionary<TKey, TValue>
		public int Count
		{
			get { return (null != _dict) ? _dict.Count : 0; }
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a duplicate key; use the indexer to overwrite
		/// instead.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			if (null == _dict) _dict = new System.Collections.Generic.Dictionary<TKey, TValue>();
			_dict.Add(key, value);
		}

		public bool ContainsKey(TKey key)
		{
			return (null != _dict) && (_dict.ContainsKey(key));
		}
		public ICollection<TKey> Keys
		{
			get
			{
				// The dictionary is created here instead of returning an empty collection, because
				// Keys is a live view in which later additions appear.
				if (null == _dict) _dict = new System.Collections.Generic.Dictionary<TKey, TValue>();
				return _dict.Keys;
			}
		}

		public bool Remove(TKey key)
		{
			return (null != _dict) && _dict.Remove(key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			if (null == _dict)
			{
				value = default(TValue);
				return false;
			}
			return _dict.TryGetValue(key, out value);
		}

		public ICollection<TValue> Values
		{
			get
			{
				if (null == _dict) _dict = new System.Collections.Generic.Dictionary<TKey, TValue>();
				return _dict.Values;
			}
		}

		public TValue this[TKey key]
		{
			get
			{
				// Throws the same KeyNotFoundException that a missing key in an existing
				// dictionary would throw.
				if (null == _dict)
				{
					throw new KeyNotFoundException();
				}
				return _dict[key];
			}
			set
			{
				if (null == _dict) _dict = new System.Collections.Generic.Dictionary<TKey, TValue>();
				_dict[key] = value;
			}
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
		{
			if (null == _dict) _dict = new System.Collections.Generic.Dictionary<TKey, TValue>();
			((ICollection<KeyValuePair<TKey, TValue>>)_dict).Add(item);
		}

		public void Clear()
		{
			if (null != _dict) _dict.Clear();
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
		{
			if (null == _dict) return false;
			return ((ICollection<KeyValuePair<TKey, TValue>>)_dict).Contains(item);
		}

		void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			if (null == _dict) return;
			((ICollection<KeyValuePair<TKey, TValue>>)_dict).CopyTo(array, arrayIndex);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
		{
			return (null != _dict) && ((ICollection<KeyValuePair<TKey, TValue>>)_dict).Remove(item);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Returning Dictionary's struct enumerator lets foreach over this type run without boxing
		/// the enumerator when _dict exists.
		/// </summary>
		public Dictionary<TKey, TValue>.Enumerator GetEnumerator()
		{
			// An empty dictionary's enumerator is used for an empty result, so it yields nothing.
			return (null == _dict) ? new Dictionary<TKey, TValue>().GetEnumerator() : _dict.GetEnumerator();
		}

		IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
		{
			return (null == _dict) ? Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator() : _dict.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (null == _dict) ? Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator() : _dict.GetEnumerator();
		}
		#endregion

		#region ISerializationCallbackReceiver

		/// <summary>
		/// Rebuilds _dict from the arrays and then drops them. Missing values become default, extra
		/// values are ignored, and a repeated key keeps its last pairing; for example, keys [a, b,
		/// a] with values [1, 2] end as a → default and b → 2.
		/// </summary>
		public void OnAfterDeserialize()
		{
			if (null != _keys && null != _values)
			{
				if (null == _dict)
					_dict = new System.Collections.Generic.Dictionary<TKey, TValue>(_keys.Length);
				else
					_dict.Clear();
				for (int i = 0; i < _keys.Length; i++)
				{
					if (i < _values.Length)
						_dict[_keys[i]] = _values[i];
					else
						_dict[_keys[i]] = default(TValue);
				}
			}
			// The arrays are cleared even when either one was null, in which case _dict is left
			// unchanged.
			_keys = null;
			_values = null;
		}

		public void OnBeforeSerialize()
		{
			// don't serialize if you don't need to
			if (null == _dict || _dict.Count == 0)
			{
				_keys = null;
				_values = null;
			}
			else
			{
				// Both arrays are filled in the same pass over the dictionary, so pair i matches
				// whatever order the enumerator yields.
				int count = _dict.Count;
				_keys = new TKey[count];
				_values = new TValue[count];
				int i = 0;
				var enumerator = _dict.GetEnumerator();
				while (enumerator.MoveNext())
				{
					_keys[i] = enumerator.Current.Key;
					_values[i] = enumerator.Current.Value;
					++i;
				}
			}
		}

		#endregion
	}
}
