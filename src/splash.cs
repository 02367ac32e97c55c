/*
 * Draws the persistence object's background texture on every GUI pass. Its rectangle is computed
 * only once, on the first OnGUI call.
 */
using UnityEngine;

public class splash : MonoBehaviour {
    private dataPass persistence;
    private bool loadDimensions;
    private Rect bgRect;
    
    public splash(){
    }
    
    void Start() {
            persistence = GameObject.Find ("persistence").GetComponent ("dataPass") as dataPass;
            loadDimensions = true;
    }
    
    void OnGUI() {
          if(loadDimensions){
                    loadDimensions = false;
                    float renderHeight;
                    // Fits an 800:480 image to the screen height. If that comes out narrower than
                    // the screen, the image fills the width instead. At 1280x720, 1200 < 1280, so
                    // the rectangle becomes 1280x768 at x 0.
                    int renderWidth = Screen.height * 800 / 480;
                    if(renderWidth < Screen.width){
                        renderWidth = Screen.width;
                        renderHeight = renderWidth * 480 / 800; //make sure our image doesn't become deformed
                    }else{
	           			renderHeight = Screen.height; 
	           		}
                    // The rectangle is centred horizontally, so a wider-than-screen image is
                    // cropped equally on both sides.
                    bgRect = new Rect((Screen.width - renderWidth) * 0.5f, 0, renderWidth, renderHeight);
                }
                
                GUI.DrawTexture(bgRect, persistence.background);
    }
}
