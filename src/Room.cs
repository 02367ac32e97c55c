/*
 * Represents one room to be cleared. It owns the enemy and friendly pop-up targets, the light
 * objects recoloured on clear, the triggers enabled afterwards, four per-soldier waypoint lists,
 * and the restack spots. The constructor finds the persistence and gameHUD objects by name, so
 * both must exist in the scene. checkTargets finishes the room once no enemy target is active and
 * every readyToStack slot is nonzero. Soldier numbers 0 to 3 select the ai1 to ai4 lists in
 * getSteps and getNextTarget.
 */
using UnityEngine;

[System.Serializable]
public class Room {
	
	public GameObject[] targets;
	public GameObject[] friendlyTargets;
	private GameObject[] greenlight;
	private GameObject[] clearlight;
	private GameObject[] triggers;
	public Transform[] ai1positions;
	public Transform[] ai2positions;
	public Transform[] ai3positions;
	public Transform[] ai4positions;
	public Transform[] restack;
	private dataPass persistence;
	private gameHUD gameHUD;
	/// <summary>
	/// One slot per soldier, read as a flag: zero means not yet, any other value counts as set.
	/// </summary>
	public int[] readyToStack = new int[4];
	/// <summary>
	/// Same flag scheme as readyToStack, tested by isStacked.
	/// </summary>
	public int[] stacked = new int[4];
	/// <summary>
	/// Ensures the clear sequence and its score award run only once.
	/// </summary>
	private bool finished = false;
	private bool clearPoints = false;
	
	public Room(GameObject[] _targets, GameObject[] _greenlight, GameObject[] _clearlight, GameObject[] _triggers, GameObject[] _positionTriggers, bool _clearPoints) {
		targets = _targets;
		greenlight = _greenlight;
		clearlight = _clearlight;
		triggers = _triggers;
		persistence = GameObject.Find("persistence").GetComponent("dataPass") as dataPass;
		gameHUD = GameObject.Find("gameHUD").GetComponent("gameHUD") as gameHUD;
		clearPoints = _clearPoints;
		// Empty by default so openTargets can loop over it when addFriendlyTargets is never
		// called.
		friendlyTargets = new GameObject[0];
	}
	
	public void addFriendlyTargets(GameObject[] _friendlyTargets) {
		friendlyTargets = _friendlyTargets;
	}
	
	/// <summary>
	/// Each entry in the four lists is a parent object whose child named "target" becomes that
	/// waypoint; an entry without such a child leaves its slot null. Restack spots are filled from
	/// _restack through getChildren.
	/// </summary>
	public void addPositionTargets(Transform[] _ai1positions, Transform[] _ai2positions, Transform[] _ai3positions, Transform[] _ai4positions, Transform _restack) {
		
		ai1positions = new Transform[_ai1positions.Length];
		ai2positions = new Transform[_ai2positions.Length];
		ai3positions = new Transform[_ai3positions.Length];
		ai4positions = new Transform[_ai4positions.Length];
		
		if(ai1positions.Length > 0) {
			for(int i=0; i<ai1positions.Length; i++) {
				foreach(Transform tChild in _ai1positions[i]) {
					if(tChild.name == "target") {
						ai1positions[i] = tChild;
						break;
					}
				}
			}
		}
		
		if(ai2positions.Length > 0) {
			for(int j=0; j<ai2positions.Length; j++) {
				foreach(Transform tChild in _ai2positions[j]) {
					if(tChild.name == "target") {
						ai2positions[j] = tChild;
						break;
					}
				}
			}
		}
		
		if(ai3positions.Length > 0) {
			for(int k=0; k<ai3positions.Length; k++) {
				foreach(Transform tChild in _ai3positions[k]) {
					if(tChild.name == "target") {
						ai3positions[k] = tChild;
						break;
					}
				}
			}
		}
		
		if(ai4positions.Length > 0) {
			for(int l=0; l<ai4positions.Length; l++) {
				foreach(Transform tChild in _ai4positions[l]) {
					if(tChild.name == "target") {
						ai4positions[l] = tChild;
						break;
					}
				}
			}
		}
		
		// Four slots, one per soldier; a slot stays null when _restack is null or no matching
		// target is found for it.
		restack = new Transform[4];
		if(_restack != null) {
			getChildren(_restack);
		}
	}
	
	public void checkTargets() {
		int targOut = checkTargetsUp();
		// finished is checked and then set at once, so later calls skip this block even while the
		// room stays clear.
		if(targOut == 0 && !finished && callClear()) {
			finished = true;
			// If the squad is not yet stacked, the HUD is asked to send them to stack before the
			// lights change.
			if(!isStacked()) {
				gameHUD.sendToStack();
			}
			clearLights();
			greenLights();
			setTriggers();
			// Only rooms built with _clearPoints count a cleared room, add 100 points and start
			// score alert 1.
			if(clearPoints) {
				persistence.roomsClearedGame++;
				persistence.scoreGame+=100;
				gameHUD.scoreAlert[1].starter();
			}
		}
	}
	
	/// <summary>
	/// True only when all four readyToStack entries are nonzero; it scans every slot and does not
	/// stop early.
	/// </summary>
	public bool callClear() {
		bool clear = true;
		for(int i=0; i<readyToStack.Length; i++) {
			if(readyToStack[i] == 0) {
				clear = false;
			}
		}
		
		return clear;
	}
	
	public bool isStacked() {
		bool stackd = true;
		for(int i=0; i<stacked.Length; i++) {
			if(stacked[i] == 0) {
				stackd = false;
			}
		}
		return stackd;
	}
	
	/// <summary>
	/// Counts active enemy targets only, not friendly ones; a room with no targets returns 0 and
	/// can clear at once.
	/// </summary>
	public int checkTargetsUp() {
		int targOut = 0;
		if(targets.Length >0) {
			for(int i=0; i<targets.Length; i++) {
				if(targets[i].active) {
					targOut++;
				}
			}
		}
		return targOut;
	}
	
	public void greenLights() {
		if(greenlight.Length > 0) {
			for(int i=0; i<greenlight.Length; i++) {
				greenlight[i].renderer.material = persistence.greenMaterial;
			}
		}
	}
	
	public void clearLights() {
		if(clearlight.Length > 0) {
			for(int i=0; i<clearlight.Length; i++) {
				clearlight[i].renderer.material = persistence.clearMaterial;
			}
		}
	}
	
	/// <summary>
	/// Raises every enemy and friendly target: activates each one with its children and crossfades
	/// it to its TargetUp animation.
	/// </summary>
	public void openTargets() {
		if(targets.Length >0) {
			for(int i=0; i<targets.Length; i++) {
				targets[i].SetActiveRecursively(true);
				targets[i].animation.CrossFade("TargetUp");
			}
		}
		
		if(friendlyTargets.Length >0) {
			for(int i=0; i<friendlyTargets.Length; i++) {
				friendlyTargets[i].SetActiveRecursively(true);
				friendlyTargets[i].animation.CrossFade("TargetUp");
			}
		}
	}
	
	public void setTriggers() {
		if(triggers.Length >0) {
			for(int i=0; i<triggers.Length; i++) {
				triggers[i].SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// soldierNum is zero-based and the switch adds 1, so 0 reads ai1positions; any value outside 0
	/// to 3 returns 0 steps.
	/// </summary>
	public int getSteps(int soldierNum) {
		int steps = 0;
		switch (soldierNum+1) {
			case 1:
			steps = ai1positions.Length;
			break;
			case 2:
			steps = ai2positions.Length;
			break;
			case 3:
			steps = ai3positions.Length;
			break;
			case 4:
			steps = ai4positions.Length;
			break;
		}
		return steps;
	}
	
	/// <summary>
	/// Returns waypoint roomStep for the soldier, or null for soldierNum outside 0 to 3; roomStep
	/// must lie within that soldier's list or the indexing throws.
	/// </summary>
	public Transform getNextTarget(int soldierNum, int roomStep) {
		Transform ret = null;
		switch (soldierNum+1) {
			case 1:
			ret = ai1positions[roomStep];
			break;
			case 2:
			ret = ai2positions[roomStep];
			break;
			case 3:
			ret = ai3positions[roomStep];
			break;
			case 4:
			ret = ai4positions[roomStep];
			break;
		}
		return ret;
	}
	
	/// <summary>
	/// Walks the restack hierarchy recursively. A child with "spot" at characters 1 to 4 is
	/// searched in turn, and a child named "target" is stored by the leading digit of its parent's
	/// name, so a target under "2spot" lands in restack[1].
	/// </summary>
	private void getChildren(Transform tform) {
		foreach(Transform child in tform) {
			// Every child name must be at least five characters long, because Substring(1,4)
			// throws on shorter names.
			if(child.name.Substring(1,4) == "spot") {
				getChildren(child);
			}
			else if(child.name == "target") {
				// The parent's first character must be a digit from 1 to 4 to land inside the four
				// restack slots.
				int pos = int.Parse(tform.name.Substring(0,1));
				restack[pos-1] = child;
			}
		}
	}
	
}
