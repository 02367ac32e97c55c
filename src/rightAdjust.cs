/*
 * Places this GUITexture as a 128-pixel square, 163 pixels left of the persistence object's
 * swidth.
 */
using UnityEngine;

public class rightAdjust : MonoBehaviour {
	private dataPass persistence;
	
	public rightAdjust(){
	}
	private void Awake (){
	    persistence = GameObject.Find ("persistence").GetComponent ("dataPass") as dataPass;
	    GetComponent<GUITexture> ().pixelInset = new Rect ((persistence.swidth - 163), 30, 128, 128);
	}
}
