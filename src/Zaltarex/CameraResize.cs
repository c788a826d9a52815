using UnityEngine;

namespace Zaltarex
{
	/// <summary>
	/// Fits the orthographic camera to the design size of the game's world: by default the design
	/// width always fits the screen; with stretchToFitDesignHeight the design height does.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class CameraResize : MonoBehaviour
	{
		[SerializeField] private Vector2 designSize = new Vector2(5.625f, 10f);
		public bool stretchToFitDesignHeight;

		protected void Start()
		{
			var cameraComponent = GetComponent<Camera>();
			cameraComponent.orthographicSize = stretchToFitDesignHeight ? designSize.y / 2f : designSize.x / cameraComponent.aspect / 2f;
		}
	}
}
