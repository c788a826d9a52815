/*
 * Empty component that only requires an Animator on its object.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Zaltarex.Animation
{
	[RequireComponent(typeof(Animator))]
	public class AnimationControllerToolbox : MonoBehaviour
	{}
}
