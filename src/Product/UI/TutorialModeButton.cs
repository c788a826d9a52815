/*
 * Makes the attached button record Tutorial as the last game mode and then toggle the in-game GUI
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Product.UI
{
	[RequireComponent(typeof(Button))]
	public class TutorialModeButton : MonoBehaviour
	{
		protected void Awake()
		{
			var button = GetComponent<Button>();

			button.onClick.AddListener(StartGameAtMode);
		}

		private void StartGameAtMode()
		{
			// The mode is stored before the toggle, so it is already set when the menu changes.
			Zaltarex.GameState.instance.LastGameMode = Zaltarex.GameState.GameMode.Tutorial;
			Zaltarex.UI.UIManager.instance.ToggleMenu(Zaltarex.UI.Menu.GameGuiMenu);
		}
	}
}
