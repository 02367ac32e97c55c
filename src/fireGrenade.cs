/*
 * Spawns the grenade prefab at this object's pose and launches it at 10 units per second along
 * local -Z.
 */
using UnityEngine;

public class fireGrenade : MonoBehaviour {
	public Transform grenade;
	
	public void fire()
	{
		 Transform launched;
		 launched = Instantiate(grenade,transform.position,transform.rotation) as Transform;
		 launched.rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, -10));
	}
}
