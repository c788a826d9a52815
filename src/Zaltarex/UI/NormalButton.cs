/*
 * Base for simple buttons that also require a click sound, a click vibration and an Animator on
 * the same object.
 */
using Zaltarex.Audio.UI;
using Zaltarex.UX.UI;
using UnityEngine;

namespace Zaltarex.UI
{
    [RequireComponent(typeof(ClickSound))]
    [RequireComponent(typeof(ClickVibration))]
    [RequireComponent(typeof(Animator))]
    public abstract class NormalButton : SimpleButton
    {
    }
}
