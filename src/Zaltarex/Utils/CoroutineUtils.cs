using System;
using System.Collections;
using UnityEngine;

namespace Zaltarex.Utils
{
	/// <summary>
	/// Runs an action later on a host's coroutines, so the wait stops if the host is disabled or
	/// destroyed (StopCoroutine on the returned Coroutine cancels it).
	/// </summary>
	public static class CoroutineUtils
	{
		/// <summary>Waits in game time (scaled by Time.timeScale).</summary>
		public static Coroutine DelaySeconds(MonoBehaviour host, Action action, float seconds)
		{
			return host.StartCoroutine(DelaySeconds(action, seconds));
		}

		public static IEnumerator DelaySeconds(Action action, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}

		/// <summary>Waits in real time, whatever Time.timeScale is (e.g. while paused).</summary>
		public static Coroutine DelayRealSeconds(MonoBehaviour host, Action action, float seconds)
		{
			return host.StartCoroutine(DelayRealSeconds(action, seconds));
		}

		public static IEnumerator DelayRealSeconds(Action action, float seconds)
		{
			yield return new WaitForSecondsRealtime(seconds);
			action();
		}

		/// <summary>Checks the condition once a frame, from now on, and runs the action on the first frame it holds.</summary>
		public static Coroutine WaitForCondition(MonoBehaviour host, Func<bool> condition, Action action)
		{
			return host.StartCoroutine(WaitForCondition(condition, action));
		}

		private static IEnumerator WaitForCondition(Func<bool> condition, Action action)
		{
			while (!condition())
			{
				yield return null;
			}
			action();
		}
	}
}
