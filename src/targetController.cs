using UnityEngine;

public class targetController : MonoBehaviour {
	public bool setup;
	private Transform popUpTarget;
	public bool enemyTarget;
	private gameHUD gameHUD;
	public bool shot;
	private dataPass persistence;
	
	void Start () {
		gameHUD = GameObject.Find("gameHUD").GetComponent("gameHUD") as gameHUD;
		persistence = GameObject.Find ("persistence").GetComponent ("dataPass") as dataPass;
		// Only the child named "popUpTarget 1" is tracked; Update relies on it being found.
		foreach (Transform child in transform) {
            if (child.name == "popUpTarget 1") {
              popUpTarget = child;
              break;
            }
	    }
		setup = false;
		shot = false;
	}
	
	// Update is called once per frame
	void Update () {
		//check if target pops down
			if(popUpTarget.localRotation.x <= 0.002 && setup){
			this.gameObject.SetActiveRecursively(false);
		} else if (popUpTarget.localRotation.x > 0.5 && !setup && !shot){ //for target setup looks like 0.53 is the highest you can rotate them
			setup = true;
			//enable the target
			if(enemyTarget){
				// Only enemy targets get colliders, using the shared target mesh from persistence.
				popUpTarget.gameObject.collider.enabled = true;
				popUpTarget.gameObject.AddComponent<MeshCollider>();
				popUpTarget.gameObject.GetComponent<MeshCollider>().sharedMesh = persistence.targetMesh;
			}
			
		}
		
		// A target falls only when the player's own camera can't see it but another squad member's
		// camera can. Slot stackpos-1 (stackpos is 1-based) is the player's own and is skipped.
		if(setup && !popUpTarget.renderer.IsVisibleFrom ( gameHUD.FPSCamera.camera )){
			for(var t = 0; t < 4; t++){
				if(t+1 != persistence.stackpos && popUpTarget.renderer.IsVisibleFrom ( gameHUD.soldiers[t].gobject.camera) && !shot && enemyTarget){ //remember to have the flag on the targets to tell it friend from foe
					// Set before the animation so the fall is triggered once and setup cannot
					// rerun.
					shot = true; //if the target has been shot it's time to destroy it
					gameHUD.scoreAlert[5].starter();
					this.gameObject.animation.CrossFade("TargetDown");
				}
			}
		}
	
	}
}
