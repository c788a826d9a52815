/*
 * Checks that, offline, the internet checker keeps polling with a growing gap that stops at a
 * maximum. The test steps the player loop and records the real time of each check, which it spots
 * by the frame where TimeSinceLastCheck reads zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltarex;

namespace Game.Tests
{
	public class ConnectivityTests
	{
		public ConnectivityTests() { World.Fresh(); }

		[Fact]
		public void Offline_here_and_polls_back_off_to_the_maximum()
		{
			World.BootAndLoad(World.Asset<InternetConnectionChecker>());
			var checks = new List<float>();
			while (checks.Count < 6)
			{
				PlayerLoop.Step();
				if (InternetConnectionChecker.TimeSinceLastCheck == 0f) checks.Add(Time.realtimeSinceStartup);
			}

			Assert.False(InternetConnectionChecker.IsConnected);
			// Pairs each check time with the next to get the gaps, then drops the first gap. The
			// rest grow by 1.25 each time until they hit 40: 25, then 31.25, then 39.0625 (shown
			// as 39.06), and then 48.8 capped to 40.
			var gaps = checks.Zip(checks.Skip(1), (a, b) => b - a).Skip(1).ToArray();
			Assert.Equal(new[] { 25f, 31.25f, 39.06f, 40f }, gaps, new Near());
		}

		class Near : IEqualityComparer<float>
		{
			/// <summary>
			/// A gap passes if it is within 0.1 of the expected value, so 39.06 matches 39.0625.
			/// </summary>
			public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.1f; }
			/// <summary>
			/// Every value hashes to 0, so the match always falls to Equals and its 0.1 tolerance.
			/// </summary>
			public int GetHashCode(float f) { return 0; }
		}
	}
}
