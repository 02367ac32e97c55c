/*
 * Models a 40-key on-screen keyboard as four parallel arrays that share one index: a texture name
 * per key in lowerCharacters or upperCharacters, the text it types in lowerMap or upperMap, and
 * its screen rectangle in charPositions. inputKey applies a pressed key to a string and uses the
 * upper arrays while shiftState is true. Keys are laid out in four rows that start from
 * keyboardStartRect.
 */
using UnityEngine;

public class Keyboard {
	
	public string[] lowerCharacters;
	public string[] upperCharacters;
	public string[] lowerMap;
	public string[] upperMap;
	public bool shiftState;
	public Rect[] charPositions;
	public float lastTouchTime;
	public Rect keyboardStartRect;

	
	public Keyboard() {
		// Keys fill the band that starts at y 103, and each row sits 63 lower than the one above.
		keyboardStartRect = new Rect(0,103,800,280);
		lowerCharacters = new string[]{
			"one",
			"two",
			"three",
			"four",
			"five",
			"six",
			"seven",
			"eight",
			"nine",
			"zero",
			"backspace",
			
			"qlower",
			"wlower",
			"elower",
			"rlower",
			"tlower",
			"ylower",
			"ulower",
			"ilower",
			"olower",
			"plower",
			
			"alower",
			"slower",
			"dlower",
			"flower",
			"glower",
			"hlower",
			"jlower",
			"klower",
			"llower",
			"return",
			
			"shift",
			"zlower",
			"xlower",
			"clower",
			"vlower",
			"blower",
			"nlower",
			"mlower",
			"space"
		};
		upperCharacters = new string[]{
			"period",
			"at",
			"comma",
			"quote",
			"apostrophe",
			"empty",
			"empty",
			"empty",
			"empty",
			"empty",
			"backspace",
			
			"qupper",
			"wupper",
			"eupper",
			"rupper",
			"tupper",
			"yupper",
			"uupper",
			"iupper",
			"oupper",
			"pupper",
			
			"aupper",
			"supper",
			"dupper",
			"fupper",
			"gupper",
			"hupper",
			"jupper",
			"kupper",
			"lupper",
			"return",
			
			"shift",
			"zupper",
			"xupper",
			"cupper",
			"vupper",
			"bupper",
			"nupper",
			"mupper",
			"space"
		};
		lowerMap = new string[]{
			"1",
			"2",
			"3",
			"4",
			"5",
			"6",
			"7",
			"8",
			"9",
			"0",
			"backspace",
			
			"q",
			"w",
			"e",
			"r",
			"t",
			"y",
			"u",
			"i",
			"o",
			"p",
			
			"a",
			"s",
			"d",
			"f",
			"g",
			"h",
			"j",
			"k",
			"l",
			"return",
			
			"shift",
			"z",
			"x",
			"c",
			"v",
			"b",
			"n",
			"m",
			" "
		};
		upperMap = new string[]{
			".",
			"@",
			",",
			"\"",
			"'",
			"empty",
			"empty",
			"empty",
			"empty",
			"empty",
			"backspace",
			
			"Q",
			"W",
			"E",
			"R",
			"T",
			"Y",
			"U",
			"I",
			"O",
			"P",
			
			"A",
			"S",
			"D",
			"F",
			"G",
			"H",
			"J",
			"K",
			"L",
			"return",
			
			"shift",
			"Z",
			"X",
			"C",
			"V",
			"B",
			"N",
			"M",
			" "
		};
		shiftState = false;
		
		// Sized from lowerCharacters so that the 40 rectangles line up index for index with all
		// four string arrays.
		charPositions = new Rect[lowerCharacters.Length];
		// Number row plus backspace, indices 0 to 10; for example key 3 sits at x 8 + 71.5*3 =
		// 222.5.
		for(int i=0; i<11; i++) {
			charPositions[i]=new Rect(keyboardStartRect.x+8+71.5f*i,keyboardStartRect.y,70,64);
		}
		// Q to P, indices 11 to 20, offset 44 to the right on a 72 pitch.
		for(int i=11; i<21; i++) {
			charPositions[i]=new Rect(keyboardStartRect.x+44+72*(i-11),keyboardStartRect.y+63,70,64);
		}
		// A to L, indices 21 to 29; return at index 30 is wider and fixed at x 708.
		for(int i=21; i<30; i++) {
			charPositions[i]=new Rect(keyboardStartRect.x+64+72.5f*(i-21),keyboardStartRect.y+126,70,64);
		}
		charPositions[30] = new Rect(708,keyboardStartRect.y+126,91,64);
		// Shift at 31 and space at 39 are 115 wide at the row ends, with Z to M (32 to 38) placed
		// between them.
		charPositions[31] = new Rect(0,keyboardStartRect.y+189,115,64);
		for(int i=32; i<39; i++) {
			charPositions[i]=new Rect(keyboardStartRect.x+146+72.5f*(i-32),keyboardStartRect.y+189,70,64);
		}
		charPositions[39] = new Rect(684,keyboardStartRect.y+189,115,64);
	}
	
	/// <summary>
	/// Returns targ with the key at index applied: backspace drops the last character and does
	/// nothing on an empty string, and every other key appends only while targ is shorter than 20
	/// characters.
	/// </summary>
	public string inputKey(int index, string targ) {
		
		// Backspace is found through lowerCharacters; index 10 is backspace in both sets, so it
		// works in either shift state.
		if(lowerCharacters[index] == "backspace") {
			if(targ.Length > 0) {
				targ = targ.Substring(0,targ.Length-1);
			}
		}
		
		else if(targ.Length<20) {
			if(shiftState) {
				// The five number-row slots after the punctuation keys map to "empty" when shifted
				// and add nothing.
				if(upperMap[index] != "empty") {
					targ+=upperMap[index];
				}
			}
			else {
				targ+=lowerMap[index];
			}
		}
		
		return targ;
	}
	
	
}
