using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Zaltarex.Utils;

namespace Zaltarex.Gameplay.UI
{
	/// <summary>
	/// The touch surface over the play field (needs a raycast-receiving graphic on this object).
	/// Each touch goes to the OnTouchDown handlers in the order they subscribed, until one marks
	/// it handled.
	/// </summary>
	public class GameInputCapture : MonoBehaviour, IPointerDownHandler
	{
		public static event Action<PointerEventData, MutableBool> OnTouchDown;

		public void OnPointerDown(PointerEventData eventData)
		{
			if (OnTouchDown == null)
			{
				return;
			}

			var handled = new MutableBool();
			foreach (Action<PointerEventData, MutableBool> handler in OnTouchDown.GetInvocationList())
			{
				handler(eventData, handled);
				if (handled.value)
				{
					break;
				}
			}
		}
	}
}
