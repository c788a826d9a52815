// Stand-in for Unity's UI: UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems (pointer handlers called by the host's input) and TMPro holders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Listeners added in code, called in the order they were added.</summary>
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var call in listeners.ToList()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (var call in listeners.ToList()) call(arg0); }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler {}
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData
	{
		public bool used { get; private set; }
		public void Use() { used = true; }
	}

	public class PointerEventData : BaseEventData
	{
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
	}

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	/// <summary>The host's side of pointer input: hands a touch to the handlers on an object, as the engine's event system does for the object under the finger.</summary>
	public static class PointerInput
	{
		/// <summary>A tap: pointer down, up and click on the object's enabled handlers.</summary>
		public static void Click(GameObject target, Vector2 position = default(Vector2))
		{
			var data = new PointerEventData { position = position, pressPosition = position };
			Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
		}

		public static void Down(GameObject target, Vector2 position = default(Vector2))
		{
			var data = new PointerEventData { position = position, pressPosition = position };
			Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
		}

		public static void Up(GameObject target, Vector2 position = default(Vector2))
		{
			var data = new PointerEventData { position = position, pressPosition = position };
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
		}

		/// <summary>A drag from one point to another in the given number of moves.</summary>
		public static void Drag(GameObject target, Vector2 from, Vector2 to, int moves = 1)
		{
			var data = new PointerEventData { position = from, pressPosition = from };
			Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
			for (var i = 1; i <= moves; i++)
			{
				var next = Vector2.Lerp(from, to, (float)i / moves);
				data.delta = next - data.position;
				data.position = next;
				Send<IDragHandler>(target, h => h.OnDrag(data));
			}
			Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
		}

		static void Send<T>(GameObject target, Action<T> call)
		{
			if (target == null || !target.activeInHierarchy) return;
			foreach (var handler in target.GetComponents<T>())
			{
				var behaviour = handler as Behaviour;
				if (behaviour == null || behaviour.enabled) call(handler);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		bool pressed;

		public bool interactable { get; set; } = true;

		/// <summary>
		/// Only the flag counts here. Unity's Selectable also turns false when a parent CanvasGroup
		/// has interactable off, so no CanvasGroup blocks a Button in this stub.
		/// </summary>
		public virtual bool IsInteractable() { return interactable; }

		protected bool IsPressed() { return IsActive() && pressed; }

		public virtual void OnPointerDown(PointerEventData eventData) { pressed = true; }

		public virtual void OnPointerUp(PointerEventData eventData) { pressed = false; }

		protected void OnDisable() { pressed = false; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent {}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Unity's Button also ignores clicks that are not from the left button.
			// PointerEventData here has no button, so any click reaching an active, interactable
			// Button fires onClick.
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public class Slider : Selectable
	{
		/// <summary>
		/// This is a plain property. Unity's Slider clamps the value to its range and raises
		/// onValueChanged, and this stub does neither.
		/// </summary>
		public virtual float value { get; set; }
	}

	public class InputField : Selectable
	{
		/// <summary>
		/// Setting text here raises no event, unlike Unity's InputField, which sends
		/// onValueChanged.
		/// </summary>
		public string text { get; set; } = "";
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

		/// <summary>
		/// Settings are only stored; unlike Unity's CanvasScaler, nothing here scales a canvas.
		/// </summary>
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public float matchWidthOrHeight { get; set; }
		public ScaleMode uiScaleMode { get; set; }
		public ScreenMatchMode screenMatchMode { get; set; }
		public float referencePixelsPerUnit { get; set; } = 100f;
	}

	public class GraphicRaycaster : UIBehaviour {}

	public class LayoutElement : UIBehaviour
	{
		public virtual bool ignoreLayout { get; set; }
		public virtual float preferredWidth { get; set; } = -1f;
		public virtual float preferredHeight { get; set; } = -1f;
	}

	public class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}

	public class HorizontalLayoutGroup : LayoutGroup {}
	public class VerticalLayoutGroup : LayoutGroup {}
}

namespace TMPro
{
	public struct VertexGradient
	{
		public UnityEngine.Color topLeft, topRight, bottomLeft, bottomRight;
	}

	public class TMP_Text : UnityEngine.UI.Graphic
	{
		public virtual string text { get; set; }
		public VertexGradient colorGradient { get; set; }
		public void SetText(string value) { text = value; }
	}

	public class TextMeshProUGUI : TMP_Text {}
}
