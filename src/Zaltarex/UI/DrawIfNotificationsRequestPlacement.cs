/*
 * Shows or hides part of the notifications request popup depending on which placement opened it.
 * Init stores the "placement" parameter, and ShouldDraw compares it with the configured name. A
 * match draws when drawIfPlacement is true, and a mismatch draws when it is false.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    public class DrawIfNotificationsRequestPlacement : ShouldDrawBase, IUIScript
    {
        [SerializeField] [EnumBasedString(typeof(GameState.NotificationsRequestPlacement))] private string placement;
        [SerializeField] private bool drawIfPlacement = true;

        private string currentPlacement;

        public void Init(Dictionary<string, string> parameters)
        {
            if (parameters.ContainsKey("placement"))
            {
                currentPlacement = parameters["placement"];
            }
        }

        public override bool ShouldDraw(object message = null)
        {
            var isCurrentPlacement = placement == currentPlacement;
            return isCurrentPlacement == drawIfPlacement;
        }
    }
}
