/*
 * Describes one entry in a weapon list: name, rank number, selected flag, a screen rectangle, and
 * a 512 by 32 cover rectangle at the same corner.
 */
using UnityEngine;

[System.Serializable]
public class Weapon {
	
	public string name;
	public int ranknum;
	public Rect location;
	public Rect coverLocation;
	public bool selected;
	
	public Weapon(string _name, int _ranknum, Rect _location, bool _selected) {
		name = _name;
		ranknum = _ranknum;
		location = _location;
		coverLocation = new Rect(location.x,location.y,512,32);
		selected = _selected;
	}
	
}
