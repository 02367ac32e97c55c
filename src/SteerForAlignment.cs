/*
 * Alignment contribution: each neighbour gives the direction its transform faces, a unit vector
 * that does not depend on distance.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // variable assigned but not used.

using UnityEngine;
using C5;

public class SteerForAlignment : SteerForNeighbors  {

		protected override Vector3 CalculateNeighborContribution (Vehicle other)
		{
				return other.transform.forward;
		}

}
