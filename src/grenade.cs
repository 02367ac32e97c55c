/*
 * Turns a grenade into an explosion on its first collision: the explosion prefab is spawned at the
 * first contact point, turned toward the surface normal, and every collider within 3 units is
 * checked for scoring. Hits add to the counters and score kept on the persistence object and start
 * the matching HUD score alert, then the grenade destroys itself.
 */
using UnityEngine;

public class grenade : MonoBehaviour {
	private dataPass persistence;
	private gameHUD gameHUD;
	public GameObject explosion;
	
	private void Start()
	{
		// Both lookups go by scene object name, so objects named persistence and gameHUD are
		// expected when Start runs.
		persistence = GameObject.Find("persistence").GetComponent("dataPass") as dataPass;			
		gameHUD = GameObject.Find("gameHUD").GetComponent("gameHUD") as gameHUD;			
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		// Collision messages reach a disabled behaviour too: enabled marks the grenade spent, so a
		// second collider touched in the same step, before Destroy, sets off nothing.
		if (!enabled) return;
		enabled = false;
    ContactPoint contact = collision.contacts[0];
    Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);        
    GameObject tempNade = Instantiate(explosion, contact.point, rotation) as GameObject;
		tempNade.active = true;
    
		Collider[] objectsHit = Physics.OverlapSphere(transform.position, 3.0f); 
		foreach (Collider collider in objectsHit) {
			if (collider.transform.name == "popUpTarget 1") {
				targetController tController = collider.transform.parent.gameObject.GetComponent("targetController") as targetController;
				// The shot flag keeps a target from scoring twice; a non-enemy target still drops
				// with friendly fire off but scores nothing.
				if (!tController.shot) {
					if (tController.setup) {
						collider.transform.parent.gameObject.animation.CrossFade("TargetDown");
						if (tController.enemyTarget) {
							tController.shot = true;
							persistence.targetsShotGame += 1;
							if(gameHUD.inDoorWay > 0){
								persistence.scoreGame += gameHUD.scoreAlert[6].points;
								gameHUD.scoreAlert[6].starter();
							}
							else{
								persistence.scoreGame += gameHUD.scoreAlert[0].points;
								gameHUD.scoreAlert[0].starter();
							}
						}
						else if (persistence.ffire == 1) {
							tController.shot = true;
							persistence.targetsShotGameFriendly += 1;
							persistence.scoreGame += gameHUD.scoreAlert[2].points;
							gameHUD.scoreAlert[2].starter();
						}
					}
				}
			}
			else if (collider.transform.name.Substring(1) == "Soldier") {
				if (persistence.ffire == 1) {
					persistence.targetsShotGameFriendly += 1;
					persistence.scoreGame += gameHUD.scoreAlert[2].points;
					gameHUD.scoreAlert[2].starter();
				}					
			}
		}
    
    Destroy(transform.gameObject);
  }
}
