/*
 * Makes the attached button open a fixed web address in the browser, with the click hooked up in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Product.UI
{
	[RequireComponent(typeof(Button))]
	public class ZaltarexWebsiteButton : MonoBehaviour
	{
		protected void Start()
		{
			var button = GetComponent<Button>();

			button.onClick.AddListener(OnClick);
		}

		private void OnClick()
		{
			Application.OpenURL("https://studio.example");
		}
	}
}
