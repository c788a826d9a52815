using TMPro;
using Zaltarex;
using Zaltarex.Collections;

namespace Product.Effects
{
	public class PoolableGradientNumber : PoolableTransform
	{
		private TMP_Text textMesh;
		
		protected void Awake()
		{
			textMesh = GetComponentInChildren<TMP_Text>();
		}

		/// <summary>
		/// Parameters after the base ones are value, optional scale, optional top color, optional
		/// bottom color.
		/// </summary>
		public override int Activate(params object[] activateParams)
		{
			if (textMesh == null)
			{
				// Without a text component the object is hidden and 0 is returned.
				gameObject.SetActive(false);
				return 0;
			}
			
			// The base returns the index of the first parameter it did not use.
			int time = base.Activate(activateParams);

			object val = activateParams[time++];
			textMesh.SetText(val.ToString());

			if (activateParams.Length > time)
			{
				float scale = (float)activateParams[time++];
				transform.localScale = UnityEngine.Vector3.one * scale;

				if (activateParams.Length > time)
				{
					UnityEngine.Color topColor = (UnityEngine.Color)activateParams[time++];
					// One color given means a flat gradient.
					UnityEngine.Color bottomColor = topColor;
					if (activateParams.Length > time)
					{
						bottomColor = (UnityEngine.Color)activateParams[time++];
					}

					VertexGradient gradient = textMesh.colorGradient;
					gradient.topLeft = topColor;
					gradient.topRight = topColor;
					gradient.bottomLeft = bottomColor;
					gradient.bottomRight = bottomColor;
					textMesh.colorGradient = gradient;
				}
			}
			
			// Returns the next unread index so subclasses can read further parameters.
			return time;
		}
	}
}
