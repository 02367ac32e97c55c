/*
 * Holds one achievement entry (names, unlocked flag, comparison string, floor value) and a screen
 * rectangle placed by display order.
 */
using UnityEngine;

public class Achievement {
	
	public string name;
	public string subName;
	public bool achieved;
	public Rect location;
	public string compare;
	public int floor;
	
	public Achievement(string _name, string _subName, int _achieved, int _order, string _compare, int _floor) {
		name = _name;
		subName = _subName;
		compare = _compare;
		floor = _floor;
		if(_achieved > 0) {
			achieved = true;
		}
		else {
			achieved = false;
		}
		// Rows are 43 high on a 47 pitch, so order 2 starts at y 94 and leaves a 4-pixel gap
		// between rows.
		location = new Rect(0,(47*_order),458,43);
	}
}
