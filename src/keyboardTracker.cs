/*
 * Draws a custom on-screen keyboard with the immediate-mode GUI and reads touches against the same
 * key rectangles to type into keyText. OnGUI lays out the keyboard group on its first call and
 * slides it between open and collapsed positions, while Update turns touches into key presses;
 * they share keyboardGroupRect, since key rectangles from Keyboard are in group coordinates and
 * Update adds the group offset to compare them with touches. A key is only applied when the finger
 * lifts, at the last recorded position, so sliding across keys just moves the highlight.
 */
using UnityEngine; 
 
public class keyboardTracker: MonoBehaviour { 

	public Texture2D keyboardBG; 
	public GUISkin keyboardSkin; 
	
	private bool loadDimensions; 
	private float minimumTouchTimeInterval; 
	private Keyboard customKeys; 
	
	private bool keytouch; 
	private float inputx; 
	private float inputy; 
	
	public bool keyOpen; 
	private float keyTime; 
	
	public bool showKeyboard; 
	
	public bool onKey; 
	public Rect onKeyRect; 
	public int onKeyCounter; 
	
	public Rect keyboardGroupRect; 
	private Rect keyboardBGRect; 
	private Rect miniKeyboardRect; 
	
	public string keyText;  

	private void Awake() { 
		minimumTouchTimeInterval = .1f; 
		customKeys = new Keyboard(); 
		
		keytouch = false; 
		onKey = false; 
		
		loadDimensions = true; 
	} 
	
	void Update () {
		if(showKeyboard){
			// Touches are sampled at most once per 0.1 seconds, with the last sample time kept on
			// Keyboard.
			if (Input.touchCount > 0 && Time.time > customKeys.lastTouchTime + minimumTouchTimeInterval) 
			{ 
				customKeys.lastTouchTime = Time.time; 
				
				Touch curTouch = Input.GetTouch(0); 
				if(curTouch.phase == TouchPhase.Began){ 
					keytouch = true; 
					inputx = curTouch.position.x; 
					// Touch y counts up from the bottom of the screen and GUI y down from the top,
					// so it is flipped here and below.
					inputy = Screen.height-curTouch.position.y; 
				} 
				else if (curTouch.phase == TouchPhase.Moved || curTouch.phase == TouchPhase.Stationary) 
				{ 
					inputx = curTouch.position.x; 
					inputy = Screen.height-curTouch.position.y; 
					
					if(inputy > customKeys.keyboardStartRect.y+keyboardGroupRect.y && 
					inputy < customKeys.keyboardStartRect.y+customKeys.keyboardStartRect.height+keyboardGroupRect.y && 
					inputx > customKeys.keyboardStartRect.x+keyboardGroupRect.x && 
					inputx < customKeys.keyboardStartRect.x+customKeys.keyboardStartRect.width+keyboardGroupRect.x){ 
						onKey = true; 
						for(int i = 0;i<customKeys.charPositions.Length;i++){ 
							Rect charTempRect = customKeys.charPositions[i]; 
							if(inputx >= keyboardGroupRect.x+charTempRect.x && inputx <= keyboardGroupRect.x+charTempRect.x+charTempRect.width && 
							inputy >= charTempRect.y+keyboardGroupRect.y && inputy < charTempRect.y+charTempRect.height+keyboardGroupRect.y){ 
								// The highlight sits 95 pixels above the key and 6.5 to the right,
								// in group coordinates as OnGUI draws it.
								onKeyRect = new Rect(customKeys.charPositions[i].x+6.5f, 
								customKeys.charPositions[i].y-95, 
								64, 128); 
								onKeyCounter = i; 
								break; 
							} 
						} 
					} 
					else{ 
						onKey = false; 
					} 
				} 
			} 
			else if(keytouch && Input.touchCount == 0){ 
				keytouch = false; 
				onKey = false; 
				 
				// On release only the keyboard's vertical band is tested; each key test still
				// checks x.
				if(inputy > customKeys.keyboardStartRect.y+keyboardGroupRect.y && 
				inputy < customKeys.keyboardStartRect.y+customKeys.keyboardStartRect.height+keyboardGroupRect.y){ 
					for(int i = 0;i<customKeys.charPositions.Length;i++){ 
						Rect charTempRect = customKeys.charPositions[i]; 
						if(inputx >= keyboardGroupRect.x+charTempRect.x && inputx <= keyboardGroupRect.x+charTempRect.x+charTempRect.width && 
						inputy >= charTempRect.y+keyboardGroupRect.y && inputy < charTempRect.y+charTempRect.height+keyboardGroupRect.y){ 
							if(customKeys.shiftState){ 
								// While shifted, return does nothing and only shift or a typed
								// character clears the shift state.
								if(customKeys.upperCharacters[i] == "shift"){ 
									customKeys.shiftState = false; 
								} 
								else if(customKeys.upperCharacters[i] == "return"){ 
								} 
								else{ 
									keyText = customKeys.inputKey(i,keyText); 
									customKeys.shiftState = false; 
								} 
							} 
							else{ 
								if(customKeys.lowerCharacters[i] == "shift"){ 
									customKeys.shiftState = true; 
								} 
								else if(customKeys.lowerCharacters[i] == "return"){ 
									showKeyboard = false; 
									customKeys.shiftState = false; 
								} 
								else{ 
									keyText = customKeys.inputKey(i,keyText); 
									customKeys.shiftState = false; 
								} 
							} 
						} 
					} 
				} 
			} 
		}
	} 
	 
	void OnGUI() { 
		GUI.depth = 0; 
		
		if(loadDimensions){ 
			loadDimensions = false; 
			
			keyboardGroupRect = new Rect((Screen.width-800)*.5f,Screen.height-363,800,365); 
			keyboardBGRect = new Rect(0,95,1024,512); 
			miniKeyboardRect = new Rect(0,43,126,52); 
			
			keyOpen = true; 
			keyTime = Time.time; 
		} 
		
		// Lerp clamps its factor at 1, so at three times the elapsed time the slide ends after
		// about a third of a second; on a 768-pixel screen, 0.1 seconds into opening gives y = 673
		// + (405 - 673) * 0.3, about 593.
		if(Time.time-keyTime < 1.1){ 
			if(keyOpen){ 
				keyboardGroupRect.y = Mathf.Lerp(Screen.height-95,Screen.height-363,(Time.time-keyTime)*3); 
			} 
			else{ 
				// Collapsed, the group keeps its top 95 pixels on screen, which holds the mini
				// keyboard button spanning y 43 to 95.
				keyboardGroupRect.y = Mathf.Lerp(Screen.height-363,Screen.height-95,(Time.time-keyTime)*3); 
			} 
		} 
		
		if(showKeyboard){ 
			GUI.BeginGroup(keyboardGroupRect); 
			
			if(GUI.Button(miniKeyboardRect,"",keyboardSkin.GetStyle("Mini Keyboard"))){ 
				if(keyOpen){ 
					keyOpen = false; 
					keyTime = Time.time; 
				} 
				else{ 
					keyOpen = true; 
					keyTime = Time.time; 
				} 
			} 
			
			GUI.DrawTexture(keyboardBGRect, keyboardBG); 
			
			if(customKeys.shiftState){ 
				for(int i = 0;i<customKeys.upperCharacters.Length;i++){ 
					// The button results are ignored; they only draw each key in the style named
					// after its character, and typing is handled in Update.
					if(GUI.RepeatButton(customKeys.charPositions[i], "", keyboardSkin.GetStyle(customKeys.upperCharacters[i]))){ 
					} 
				} 
			} 
			else{ 
				for(int i = 0;i<customKeys.lowerCharacters.Length;i++){ 
					if(GUI.RepeatButton(customKeys.charPositions[i], "",keyboardSkin.GetStyle(customKeys.lowerCharacters[i]))){ 
					} 
				} 
			} 
			
			if(onKey){ 
				if(customKeys.shiftState){ 
					GUI.Label(onKeyRect, "",keyboardSkin.GetStyle(customKeys.upperCharacters[onKeyCounter] + "hit")); 
				} 
				else{ 
					GUI.Label(onKeyRect, "",keyboardSkin.GetStyle(customKeys.lowerCharacters[onKeyCounter] + "hit")); 
				} 
			} 
			
			GUI.EndGroup(); 
		} 
	} 
} 
