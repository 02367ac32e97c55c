/*
 * Separation contribution: each neighbour yields a push directly away from it that weakens with
 * distance.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // variable assigned but not used.

using UnityEngine;
using C5;

public class SteerForSeparation : SteerForNeighbors {

	protected override Vector3 CalculateNeighborContribution (Vehicle other)
	{
		var toOtherVector = other.Position - Vehicle.Position;
		float distanceSquared = Vector3.Dot(toOtherVector, toOtherVector);
		// Dividing by the negative squared distance gives a vector of length 1/d pointing away. A
		// neighbour 2 units away contributes 0.5.
		return toOtherVector / -distanceSquared;
	}

}
