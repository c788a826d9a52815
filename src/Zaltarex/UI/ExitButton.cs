/*
 * Quits the application when the button is clicked, through the protected Quit helper.
 */
using UnityEngine;

namespace Zaltarex.UI
{
    public class ExitButton : SimpleButton
    {
        public override void OnClick()
        {
            Quit();
        }

        protected void Quit()
        {
            Application.Quit();
        }
    }
}
