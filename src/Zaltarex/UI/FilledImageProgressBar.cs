/*
 * Shows progress as the fill amount of a UI Image; Reset switches that Image to the Filled type,
 * which fillAmount needs to have any visible effect.
 */
using UnityEngine.UI;

namespace Zaltarex.UI
{
    public class FilledImageProgressBar : FillProgressBarBase
    {
        protected override void Reset()
        {
            base.Reset();

            if (progressFill != null)
            {
                progressFill.type = Image.Type.Filled;
            }
        }

        protected override void ShowCurrentProgress()
        {
            progressFill.fillAmount = _currentProgress;
        }
    }
}
