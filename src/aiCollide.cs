/*
 * Collision handler on each AI soldier. When the soldier comes to rest on its current steering
 * target, it turns off steering and the walk animation and reports its stack position to the HUD.
 * When the soldier walks into an enemy pop-up target that has not been shot, it knocks the target
 * down and starts score alert 5.
 */
using UnityEngine;

public class aiCollide : MonoBehaviour {
	
	private gameHUD gameHUD;
	public int stackpos;
	private SteerForTarget sft;
	private SteerForSphericalObstacleAvoidance sfo;
	private AutonomousVehicle av;
	private Transform walk;
	
	// Use this for initialization
	void Start () {
		gameHUD = GameObject.Find("gameHUD").GetComponent("gameHUD") as gameHUD;
		sft = transform.GetComponent("SteerForTarget") as SteerForTarget;
		sfo = transform.GetComponent("SteerForSphericalObstacleAvoidance") as SteerForSphericalObstacleAvoidance;
		foreach(Transform child in transform) {
			if(child.name == "soldier_walk") {
				walk = child;
			}
		}
	}
	
	void OnTriggerStay(Collider col) {
		// Acts only once the steering force has dropped to zero while steering is still on;
		// turning steering off makes the report happen once per arrival.
		if(sft.currentForce == 0 && sft.enabled) {
			foreach(Transform child in col.transform) {
		        // The target transform is matched among the collider's direct children only.
		        if(child == sft.Target) {
					sft.enabled = false;
					walk.animation.Stop();
			      	sfo.enabled = false;
					gameHUD.checkPositionTarget(stackpos);
					break;
		        }
			}
		}
    }
	
	void OnTriggerEnter(Collider col) {
		
		// Matched by the collider's own name, while the targetController sits on its parent.
		if(col.transform.name == "popUpTarget 1") {
			targetController tController = col.transform.parent.GetComponent("targetController") as targetController;
			// Setting shot first keeps later contacts with the same target from scoring again.
			if(!tController.shot && tController.enemyTarget) {
				tController.shot = true;
				gameHUD.scoreAlert[5].starter();
				col.transform.parent.gameObject.animation.CrossFade("TargetDown");
			}
		}
		
		
	}
}
