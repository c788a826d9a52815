/*
 * A pooled text number. Activate reads, after the base class's parameters, a required value, an
 * optional scale, and optional top and bottom gradient colours. It returns the index just past
 * what it read.
 */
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

		public override int Activate(params object[] activateParams)
		{
			// Without a text component, the object is hidden and 0 is returned, and the parameters
			// are not read.
			if (textMesh == null)
			{
				gameObject.SetActive(false);
				return 0;
			}
			
			int paramIndex = base.Activate(activateParams);

			// With [42, 1.5f, red] after the base parameters, the text becomes "42", the scale
			// becomes 1.5, and the top and bottom both become red.
			object value = activateParams[paramIndex++];
			textMesh.SetText(value.ToString());

			if (activateParams.Length > paramIndex)
			{
				// This is an unboxing cast, so the scale must be passed as a float; an int would
				// throw.
				float scale = (float)activateParams[paramIndex++];
				transform.localScale = UnityEngine.Vector3.one * scale;

				if (activateParams.Length > paramIndex)
				{
					UnityEngine.Color topColor = (UnityEngine.Color)activateParams[paramIndex++];
					// If only one colour is given, the bottom matches the top, which gives a flat
					// colour.
					UnityEngine.Color bottomColor = topColor;
					if (activateParams.Length > paramIndex)
					{
						bottomColor = (UnityEngine.Color)activateParams[paramIndex++];
					}

					VertexGradient gradient = textMesh.colorGradient;
					gradient.topLeft = topColor;
					gradient.topRight = topColor;
					gradient.bottomLeft = bottomColor;
					gradient.bottomRight = bottomColor;
					textMesh.colorGradient = gradient;
				}
			}
			
			return paramIndex;
		}
	}
}
