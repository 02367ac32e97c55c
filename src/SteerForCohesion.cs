#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // variable assigned but not used.

using UnityEngine;
using C5;

public class SteerForCohesion : SteerForNeighbors  {


	/// <summary>
	/// Returns the offset from this vehicle to the neighbour.
	/// </summary>
	protected override Vector3 CalculateNeighborContribution (Vehicle other){
		return other.Position - Vehicle.Position;
	}
	
}
