namespace Zaltarex.UI
{
    using Zaltarex.Utils;
    using UnityEngine;

    /// <summary>
    /// Determines whether a UI element should be drawn or not, based
    /// on whether a particular tutorial has been shown, or not.
    /// </summary>
    public class DrawIfTutorialShown : ShouldDrawBase
    {
        /// <summary>
        /// The ID of the tutorial(s) that determines whether this UI element should be drawn.
        /// </summary>
        [EnumBasedString(typeof(Tutorial))]
        public string[] tutorialIds;

        /// <summary>
        /// If <c>true</c> the UI element will be displayed if the tutorial was shown.
        /// Set to <c>false</c> to force UI to appear <b>before</b> the player had a 
        /// chance to play the tutorial.
        /// </summary>
        public bool showIfTutorialShown = true;

        /// <summary>
        ///  Determines whether this UI element should be drawn.
        /// </summary>
        /// <param name="message">The message that might be responsible for a change in the return value.</param>
        /// <returns><c>true</c> if should draw UI; otherwise, <c>false</c>.</returns>
        public override bool ShouldDraw(object message = null)
        {
            // The first id that was shown, or that the incoming request message names, decides. An
            // empty list returns !showIfTutorialShown.
            foreach (var tutorialId in tutorialIds)
            {
                var didShowTutorial = ScriptableSingleton<MVCTutorialManager>.Instance.DidShowTutorial(tutorialId);
                if (didShowTutorial)
                {
                    return showIfTutorialShown;
                }
                else if (message != null && message.GetType() == typeof(RequestShowTutorialUIMessage))
                {
                    // The type test above is exact, so subclasses of this message are not treated
                    // as requests.
                    var tutorialMessage = message as RequestShowTutorialUIMessage;
                    if (tutorialMessage.TutorialId == tutorialId)
                    {
                        return showIfTutorialShown;
                    }
                }
            }

            return !showIfTutorialShown;
        }
    }
}
