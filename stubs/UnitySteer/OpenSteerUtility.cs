// Stand-in for the steering library's helper functions (UnitySteer.OpenSteerUtility), written
// from its caller src/AutonomousVehicle.cs. Not the library: a plain replacement.
using UnityEngine;

namespace UnitySteer
{
	public static class OpenSteerUtility
	{
		/// <summary>Moves the accumulator toward the new value by the rate (0..1): 0 keeps the
		/// accumulator, 1 takes the new value.</summary>
		public static Vector3 blendIntoAccumulator(float smoothRate, Vector3 newValue, Vector3 smoothedAccumulator)
		{
			return Vector3.Lerp(smoothedAccumulator, newValue, Mathf.Clamp01(smoothRate));
		}
	}
}
