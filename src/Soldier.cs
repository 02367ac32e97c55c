/*
 * Bundles one AI squad member: its stack position, steering components, collision script and
 * walk-animation child. The walk animation is set to loop at double speed and is not played
 * automatically. roomStep starts at -1.
 */
using UnityEngine;

[System.Serializable]
public class Soldier {
	
	public int stackpos;
	public GameObject gobject;
	public SteerForTarget sft;
	public SteerForSphericalObstacleAvoidance sfo;
	public Transform walk;
	public aiCollide aicollide;
	public int roomStep;
	
	public Soldier(int _stackpos, GameObject _gobject) {
		stackpos = _stackpos;
		gobject = _gobject;
		sft = gobject.GetComponent("SteerForTarget") as SteerForTarget;
		sfo = gobject.GetComponent("SteerForSphericalObstacleAvoidance") as SteerForSphericalObstacleAvoidance;
		aicollide = gobject.GetComponent("aiCollide") as aiCollide;
		// Copied into aiCollide so that its arrival reports to the HUD identify this soldier.
		aicollide.stackpos = stackpos;
		// Keeps the last child named soldier_walk; with none, walk stays null and the animation
		// setup below throws.
		foreach(Transform child in gobject.transform) {
			if(child.name == "soldier_walk") {
				walk = child;
			}
		}
		walk.animation.wrapMode = WrapMode.Loop;
		// The walk child's animation must contain a clip named "Take 001".
		walk.animation["Take 001"].speed = 2;
		walk.animation.playAutomatically = false;
		walk.animation.Stop();
		roomStep = -1;
	}
	
}
