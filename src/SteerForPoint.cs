/*
 * Seeks a fixed target point by handing the force calculation to the vehicle's seek vector.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // variable assigned but not used.

using UnityEngine;
using C5;

public class SteerForPoint : Steering {

	public Vector3 TargetPoint;
	
	void Awake () {
		// A TargetPoint left at zero counts as unset and becomes this object's position at Awake.
		if(TargetPoint == Vector3.zero){
			TargetPoint = transform.position;
		}
	}

	protected override Vector3 CalculateForce () {
		return Vehicle.GetSeekVector(TargetPoint);
	}

}
