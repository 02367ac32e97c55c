using UnityEngine;

/// <summary>
/// An on-screen stick, on an object with a GUITexture. The touch that begins inside the texture's
/// pixelInset (screen pixels from the bottom left, as touches are) drives position: -1..1 on each
/// axis from the inset's centre, half its size being 1. It is zero again once that finger lifts.
/// </summary>
public class Joystick : MonoBehaviour {
	public Vector2 position;
	private int fingerId = -1;
	private GUITexture gui;
	
	void Start () {
		gui = GetComponent<GUITexture>();
	}
	
	void Update () {
		bool held = false;
		// The inset is read every frame, since rightAdjust moves the right pad to fit the screen.
		Rect inset = gui.pixelInset;
		for (int c = 0; c < Input.touchCount; c++) {
			Touch touch = Input.GetTouch(c);
			if (fingerId == -1 && touch.phase == TouchPhase.Began && inset.Contains(touch.position)) {
				fingerId = touch.fingerId;
			}
			if (touch.fingerId == fingerId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
				held = true;
				float halfWidth = inset.width/2;
				float halfHeight = inset.height/2;
				position = new Vector2(Mathf.Clamp((touch.position.x - inset.x - halfWidth)/halfWidth,-1,1), Mathf.Clamp((touch.position.y - inset.y - halfHeight)/halfHeight,-1,1));
			}
		}
		if (!held) {
			fingerId = -1;
			position = Vector2.zero;
		}
	}
}
