/*
 * Holds one pop-up score message (position, points, text, style names); starter stamps the current
 * game time as its start.
 */
using UnityEngine;

public class ShowScore {
	
	public Rect location;
	public int points;
	public string text;
	public float startTime;
	public string scoreStyle;
	public string numStyle;
	
	public ShowScore(Rect _location, int _points, string _text, string _scoreStyle, string _numStyle) {
		location = _location;
		points = _points;
		text = _text;
		// Stays at -2 until starter is called.
		startTime = -2;
		scoreStyle = _scoreStyle;
		numStyle = _numStyle;
	}
	
	public void starter() {
		startTime = Time.time;
	}
	
}
