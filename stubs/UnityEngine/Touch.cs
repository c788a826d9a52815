// Stand-in for the engine's touch raycast: PlayerLoop.Touch finds the graphic under a screen point, as the event system's raycaster does, and taps it.
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		/// <summary>
		/// A tap at a screen point (pixels, origin bottom left). The topmost active graphic whose
		/// rectangle holds the point is hit (screen-space canvas: a RectTransform's position is in
		/// pixels; the newest object is on top); pointer down, up and click go to the handlers on
		/// it or, if it has none, on its nearest parent that has. Returns the object hit, or null.
		/// </summary>
		public static GameObject Touch(float x, float y)
		{
			var point = new Vector2(x, y);
			var hit = GameObject.All.LastOrDefault(g => g.activeInHierarchy && g.transform is RectTransform
				&& g.GetComponents<Graphic>().Any(c => c.enabled) && Contains((RectTransform)g.transform, point));
			if (hit == null) return null;
			var target = hit.transform;
			while (target != null && target.GetComponents<IEventSystemHandler>().Length == 0) target = target.parent;
			if (target != null) PointerInput.Click(target.gameObject, point);
			return hit;
		}

		static bool Contains(RectTransform rect, Vector2 point)
		{
			var scale = rect.lossyScale;
			var r = rect.rect;
			var min = (Vector2)rect.position + new Vector2(r.xMin * scale.x, r.yMin * scale.y);
			return new Rect(min.x, min.y, r.width * scale.x, r.height * scale.y).Contains(point);
		}
	}
}
