// Stand-in for the Unity engine's object model: Object with its fake null, GameObject, Component, Behaviour, ScriptableObject, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			var go = obj as GameObject;
			if (go != null) { go.DestroyHierarchy(); return; }
			var component = obj as Component;
			if (component != null) { component.gameObject.RemoveComponent(component); return; }
			obj.destroyed = true;
		}

		public static void Destroy(Object obj, float delay)
		{
			if (delay <= 0f) { Destroy(obj); return; }
			PlayerLoop.Schedule(Time.time + delay, () => Destroy(obj));
		}

		public static void DestroyImmediate(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().Where(c => { var b = c as Behaviour; return b == null || b.enabled; }).ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var clone = Instantiate(original, (Transform)null);
			var t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
			if (t != null) { t.position = position; t.localRotation = rotation; }
			return clone;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			var component = original as Component;
			var go = original as GameObject ?? component?.gameObject;
			if (go == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Cloner.CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var cloneRoot = Cloner.CloneHierarchy(go, map);
			cloneRoot.name = go.name + "(Clone)";
			foreach (var pair in map.ToList())
			{
				if (pair.Key is Component) Cloner.CopyFields(pair.Key, pair.Value, map);
			}
			cloneRoot.transform.SetParent(parent, false);
			if (cloneRoot.activeInHierarchy) cloneRoot.Activate();
			return component != null ? map[component] : cloneRoot;
		}
	}

	static class Cloner
	{
		internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name);
			clone.activeSelf = source.activeSelf;
			clone.tag = source.tag;
			clone.layer = source.layer;
			if (source.transform is RectTransform) clone.AddComponent<RectTransform>();
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.CopyPlacement(source.transform);
			foreach (var c in source.Components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.Children)
			{
				CloneHierarchy(child.gameObject, map).transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (var type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(field)) continue;
					field.SetValue(target, CloneValue(field.GetValue(source), map));
				}
			}
		}

		/// <summary>Serialized arrays and lists start empty, never null, as the engine's serializer leaves them.</summary>
		internal static void FillEmptyCollections(object target)
		{
			for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(field) || field.GetValue(target) != null) continue;
					if (field.FieldType.IsArray) field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
					else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(target, Activator.CreateInstance(field.FieldType));
				}
			}
		}

		static bool IsSerialized(FieldInfo field)
		{
			if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType)) return false;
			return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
		}

		static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			var obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (var i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			var type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(CloneValue(item, map));
				return list;
			}
			if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
			{
				var copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.FillEmptyCollections(so);
			so.name = type.Name;
			return so;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public bool CompareTag(string tag) { return owner.CompareTag(tag); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner != null && owner.activeInHierarchy && owner.awakened.Contains(this))
				{
					PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine != null) { coroutine.Stop(); coroutines.Remove(coroutine); }
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in coroutines.Where(c => c.Routine == routine).ToList()) StopCoroutine(c);
		}

		public void StopAllCoroutines()
		{
			foreach (var c in coroutines.ToList()) c.Stop();
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.Schedule(Time.time + time, () => { if (this) PlayerLoop.Call(this, methodName); });
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
