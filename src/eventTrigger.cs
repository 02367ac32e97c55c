/*
 * Advances the building's room sequence the first time any collider enters this trigger, and
 * finishes the game when the last room is reached. At that point it folds the per-game counters
 * into the saved totals, checks for promotion and a new high score, records play time, runs
 * achievementCheck and loads the main menu.
 */
using UnityEngine;

public class eventTrigger : MonoBehaviour {
	public bool used;
	public GameObject[] clutterOn, clutterOff;
	private gameHUD gameHUD;
	private dataPass persistence;

	// Use this for initialization
	void Start () {
		used = false;
		gameHUD = GameObject.Find("gameHUD").GetComponent("gameHUD") as gameHUD;	
		persistence = GameObject.Find("persistence").GetComponent("dataPass") as dataPass;	
		
	}
	
	void OnTriggerEnter (Collider col){
		if (!used){
			used = true;
			// The next room's targets are opened before roomIndex moves, so rooms must have an
			// entry at roomIndex+1.
			gameHUD.rooms[gameHUD.roomIndex+1].openTargets();
			gameHUD.roomIndex++;
			if (gameHUD.roomIndex == gameHUD.rooms.Length-1){
				// Counted before being added to buildingsTotal, so the building just finished is
				// included. The totals go in before the rank, high-score and achievement checks
				// that read them.
				persistence.buildingsClearedGame++;	
				
				//add info to totals
				persistence.targetsTotal += persistence.targetsShotGame;
				PlayerPrefs.SetInt("targetsTotal",persistence.targetsTotal);
				persistence.roomsTotal += persistence.roomsClearedGame;
				PlayerPrefs.SetInt("roomsTotal",persistence.roomsTotal);
				persistence.buildingsTotal += persistence.buildingsClearedGame;
				PlayerPrefs.SetInt("buildingsTotal",persistence.buildingsTotal);
				persistence.scoreTotal += persistence.scoreGame;
				PlayerPrefs.SetFloat("scoreTotal",persistence.scoreTotal);
				
				//check for promote
				if (persistence.curRank < persistence.ranks.Length - 1 && persistence.scoreTotal > persistence.rankPts[persistence.curRank+1] && persistence.curRank < persistence.rankPts.Length-1){
					persistence.curRank++;
					PlayerPrefs.SetInt("curRank",persistence.curRank);	
				}
				
				//check for high score
				if (persistence.scoreGame > persistence.highScore){
					persistence.highScore = persistence.scoreGame;
					PlayerPrefs.SetInt("highScore",persistence.highScore);	
				}

				persistence.timeGame = Time.time - gameHUD.timeStart - gameHUD.timePause;
				persistence.achievementCheck();
				Application.LoadLevel("mainmenu");
			}
		}
	}
	
	void OnTriggerExit(Collider col){
		
	}
}
