/*
 * Counts colliders overlapping this trigger in gameHUD.inDoorWay. While a collider that has Target
 * as a direct child stays inside, it calls gameHUD.fpsNextTarget on each physics step.
 */
using UnityEngine;

public class fpsCollide : MonoBehaviour {
	private gameHUD gameHUD;
	private dataPass persistence;
	
	public int stackpos;
	public int roomStep;
	public Transform Target;
	// Use this for initialization
	void Start () {
		gameHUD = GameObject.Find("gameHUD").GetComponent("gameHUD") as gameHUD;	
		persistence = GameObject.Find("persistence").GetComponent("dataPass") as dataPass;
		stackpos = persistence.stackpos;
		roomStep = 0;
	}
	
	void OnTriggerStay (Collider col){
		// Only direct children are checked, not deeper descendants.
		foreach (Transform child in col.transform) {
			if (child == Target){
				gameHUD.fpsNextTarget();
				break;
			}
		}
	}

	void OnTriggerEnter (Collider col){
		gameHUD.inDoorWay++;
	}
	
	void OnTriggerExit (Collider col){
		gameHUD.inDoorWay--;
	}
}
