using UnityEngine;

public class fireGrenade : MonoBehaviour {
	public Transform grenade;
	
	public void fire()
	{
		 Transform grenade2;
		 // Spawns at this object's pose and sends it 10 units per second along its local negative
		 // Z.
		 grenade2 = Instantiate(grenade,transform.position,transform.rotation) as Transform;
		 grenade2.rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, -10));
	}
}
