using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltarex.Utils
{
	public static class ComponentUtils
	{
		/// <summary>The component on the child at the given path (as Transform.Find reads it), or null.</summary>
		public static T FindChildComponent<T>(this GameObject gameObject, string path)
		{
			var child = gameObject.transform.Find(path);
			return child != null ? child.GetComponent<T>() : default(T);
		}

		/// <summary>Shows the sprite Resources holds at "atlas/imageName".</summary>
		public static void SetImage(Image image, string atlas, string imageName)
		{
			image.sprite = Resources.Load<Sprite>(atlas + "/" + imageName);
		}

		/// <summary>
		/// Leaves a reference that is already set; otherwise takes the component from the given
		/// transform or its nearest ancestor that has one, and logs an error if there is none.
		/// </summary>
		public static void AssertReferenceToComponentInParent<T>(Transform transform, ref T reference) where T : class
		{
			if (reference == null && transform != null)
			{
				reference = transform.GetComponentInParent<T>();
			}
			if (reference == null)
			{
				Debug.LogError("No " + typeof(T).Name + " found above " + (transform != null ? transform.name : "a root object"));
			}
		}

		/// <summary>Every active object of the type in the loaded scenes.</summary>
		public static List<T> FindAllObjectsOfType<T>() where T : Object
		{
			return new List<T>(Object.FindObjectsOfType<T>());
		}

		/// <summary>A copy of the prefab Resources holds at the path, under the given parent.</summary>
		public static GameObject InstantiatePrefabFromPath(string path, Transform parent)
		{
			return Object.Instantiate(Resources.Load<GameObject>(path), parent);
		}
	}
}
