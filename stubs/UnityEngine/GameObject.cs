// Stand-in for Unity's GameObject and Transform hierarchy: components, activation, lifecycle calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();

		readonly List<Component> components = new List<Component>();
		internal readonly HashSet<Component> awakened = new HashSet<Component>();
		internal bool persistent;
		bool isActive = true;

		public Transform transform { get; private set; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public GameObject gameObject { get { return this; } }

		internal IEnumerable<Component> Components { get { return components; } }

		public GameObject() : this("New Game Object") {}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			All.Add(this);
			foreach (var type in components) AddComponent(type);
		}

		public bool activeSelf
		{
			get { return isActive; }
			internal set { isActive = value; }
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (isActive == value) return;
			var wasActive = activeInHierarchy;
			isActive = value;
			if (!wasActive && activeInHierarchy) Activate();
			else if (wasActive && !activeInHierarchy) Deactivate();
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// Unity refuses a second component marked DisallowMultipleComponent; here no such check is
		/// made, so one more is always added.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform)) return ReplaceTransform();
			var component = (Component)Activator.CreateInstance(type, true);
			Cloner.FillEmptyCollections(component);
			Attach(component);
			if (activeInHierarchy) Wake(component);
			return component;
		}

		/// <summary>A RectTransform takes the place of the plain Transform, keeping its placement, parent and children.</summary>
		RectTransform ReplaceTransform()
		{
			var old = transform;
			var rect = new RectTransform();
			rect.owner = this;
			rect.CopyPlacement(old);
			components[components.IndexOf(old)] = rect;
			transform = rect;
			rect.TakeOver(old);
			old.destroyed = true;
			return rect;
		}

		internal void RemoveComponent(Component component)
		{
			if (activeInHierarchy && awakened.Contains(component)) Sleep(component);
			if (awakened.Contains(component)) PlayerLoop.Call(component, "OnDestroy");
			components.Remove(component);
			component.destroyed = true;
		}

		/// <summary>Awake then OnEnable for every component under this object that is active, as Unity does on activation.</summary>
		internal void Activate()
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToList()) Wake(c);
			foreach (var child in transform.Children.ToList()) child.gameObject.Activate();
		}

		void Wake(Component c)
		{
			if (!activeInHierarchy || c.destroyed) return;
			if (awakened.Add(c)) PlayerLoop.Call(c, "Awake");
			var b = c as Behaviour;
			if (!c.destroyed && activeInHierarchy && (b == null || b.enabled)) PlayerLoop.Call(c, "OnEnable");
		}

		void Sleep(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.enabled) PlayerLoop.Call(c, "OnDisable");
			var mono = c as MonoBehaviour;
			if (mono != null) mono.StopAllCoroutines();
		}

		internal void Deactivate()
		{
			foreach (var child in transform.Children.ToList())
			{
				if (child.gameObject.activeSelf) child.gameObject.Deactivate();
			}
			foreach (var c in components.ToList())
			{
				if (awakened.Contains(c)) Sleep(c);
			}
		}

		internal void DestroyHierarchy()
		{
			if (destroyed) return;
			foreach (var child in transform.Children.ToList()) child.gameObject.DestroyHierarchy();
			if (activeInHierarchy) Deactivate();
			foreach (var c in components.ToList())
			{
				if (awakened.Contains(c)) PlayerLoop.Call(c, "OnDestroy");
				c.destroyed = true;
			}
			transform.SetParent(null);
			destroyed = true;
			All.Remove(this);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (var child in transform.Children) child.gameObject.Collect(found, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		/// <summary>
		/// An unknown tag simply matches nothing and gives null in this stub, unlike Unity, which
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return All.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}

		/// <summary>
		/// The whole name is compared, so a name containing '/' never matches, whereas Unity treats
		/// it as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return All.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
	}

	public class Transform : Component, IEnumerable<Transform>
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal IEnumerable<Transform> Children { get { return children; } }

		internal void CopyPlacement(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}

		internal void TakeOver(Transform old)
		{
			parentTransform = old.parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			foreach (var child in old.children) { child.parentTransform = this; children.Add(child); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(rotation) * (point - position);
			var scale = lossyScale;
			return new Vector3(scale.x == 0 ? 0 : local.x / scale.x, scale.y == 0 ? 0 : local.y / scale.y, scale.z == 0 ? 0 : local.z / scale.z);
		}

		public void Translate(Vector3 translation) { position += translation; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (parentTransform == newParent) return;
			var world = position;
			var worldRotation = rotation;
			var wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) { position = world; rotation = worldRotation; }
			var isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive) gameObject.Activate();
			else if (wasActive && !isActive) gameObject.Deactivate();
		}

		public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		/// <summary>
		/// Only direct children with that exact name match; Unity's Transform.Find also accepts a
		/// path such as "child/grandchild".
		/// </summary>
		public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }

		public IEnumerator<Transform> GetEnumerator() { return children.ToList().GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Anchors and the parent play no part here, so this is just localPosition's x and y,
		/// whereas in Unity it is the pivot's offset from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { var change = value - offsetMin; sizeDelta -= change; anchoredPosition += Vector2.Scale(change, Vector2.one - pivot); }
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { var change = value - offsetMax; sizeDelta += change; anchoredPosition += Vector2.Scale(change, pivot); }
		}

		/// <summary>The rectangle in local space, sized by sizeDelta (anchors are not stretched against a parent here).</summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
