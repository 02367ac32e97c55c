/*
 * Classifies touch input into taps, swipes and two-finger gestures with a state machine that is
 * advanced once per frame, unless keyboard is set. Each Update runs the state blocks in order as
 * separate ifs, so a transition made in one block is handled by later blocks in the same frame.
 * The first two fingers' ids, down positions and down frames are kept in two-slot arrays. When no
 * fingers are down the state resets, except while a second tap is awaited.
 */
using UnityEngine;

public class touchTracker : MonoBehaviour {
	
	/// <summary>
	/// When true, Update skips all touch processing and leaves state and deltaSinceDown unchanged.
	/// </summary>
	public bool keyboard;//this is going to be a backup in case the keyboard is used
	/// <summary>
	/// Pixel offset of the tracked touch from the first finger's down position. It is updated in
	/// WaitingForSecondTouch with one finger down, and during SwipeCamera and DoubleSwipe.
	/// </summary>
	public Vector2 deltaSinceDown;
	Touch touch0, touch1;
	
	/// <summary>
	/// Seconds a lone finger must stay down, without passing minimumDistance, before it counts as a
	/// SingleTap.
	/// </summary>
	float minimumTimeUntilMove = 0.25f;
    /// <summary>
    /// Pixels a finger must travel from its down position before a swipe is recognised.
    /// </summary>
    float minimumDistance = 25;
    /// <summary>
    /// The window for the second tap, measured from when the first touch went down, not from its
    /// release.
    /// </summary>
    float doubleTapTime = 0.3f;
    bool zoomEnabled = false;
    /// <summary>
    /// Pixels the spacing between two fingers must change, in either direction, to start
    /// ZoomingCamera.
    /// </summary>
    float zoomEpsilon = 35;
    float zoomRate;
    bool rotateEnabled = false;
    
    
    enum ControlState{
        WaitingForFirstTouch,
        WaitingForSecondTouch,
        WaitingForSecondTap,
        SingleTap,
        DoubleTap,
        WaitingForMovement,
        SwipeCamera,
        DoubleSwipe,
        ZoomingCamera,
        RotatingCamera,
        WaitingForNoFingers,
        Override
    }

    ControlState state;
    int[] fingerDown;
    Vector2[] fingerDownPosition;
    int[] fingerDownFrame;
    float firstTouchTime;      // Time of first finger down.
    float tScaleOrig;
    Vector3 tOffsetOrig;
    float xcenter, ycenter;

	void Awake (){
		
		// The arrays must exist before ResetControlState, because it writes into fingerDown.
		fingerDown = new int[2];
        fingerDownPosition = new Vector2[2];
        fingerDownFrame = new int[2];
		ResetControlState();	
	}
	
	void Update() {
		if (!keyboard) {
			
        int touchCount = Input.touchCount;

        // If the user doesn't have two fingers down at the end of a frame,
        // just start waiting for fingers again.  This makes sure that we
        // avoid issues where the user moves two fingers and they come down on
        // different frames.
        if (touchCount == 0 && state != ControlState.WaitingForSecondTap) {
            ResetControlState();
            return;
        }

        Touch[] touches = Input.touches;
        bool handledTouch0 = false;
        bool handledTouch1 = false;

        // Begin loop that sets the initial state of the touch tracking controls
        if (state == ControlState.WaitingForFirstTouch) {
            // The first touch that is not Canceled or Ended becomes slot 0, with its time,
            // position and frame recorded.
            for (int i = 0; i < touchCount; i++) {
                Touch tapCandidate = touches[i];
                if (tapCandidate.phase != TouchPhase.Canceled && tapCandidate.phase != TouchPhase.Ended) {
                    state = ControlState.WaitingForSecondTouch;
                    firstTouchTime = Time.time;
                    fingerDown[0] = tapCandidate.fingerId;
                    fingerDownPosition[0] = tapCandidate.position;
                    fingerDownFrame[0] = Time.frameCount;
                    break;
                }
            }
        }
		
		if (state == ControlState.WaitingForSecondTouch) {
            for (int i = 0; i < touchCount; i++) {
                Touch tapCandidate = touches[i];
                if (tapCandidate.phase != TouchPhase.Ended) {
                    // With two or more touches, any finger other than slot 0 that hasn't Ended
                    // becomes slot 1, and the state then waits to tell a zoom from a double swipe.
                    if (touchCount >= 2 && tapCandidate.fingerId != fingerDown[0]) {
                        state = ControlState.WaitingForMovement;
                        fingerDown[1] = tapCandidate.fingerId;
                        fingerDownPosition[1] = tapCandidate.position;
                        fingerDownFrame[1] = Time.frameCount;
                        break;
                    }
                    if (touchCount == 1) {
                        deltaSinceDown = tapCandidate.position - fingerDownPosition[0];
                        // Moving more than 25 pixels with one finger makes a swipe before any tap
                        // is considered.
                        if (Mathf.Abs(deltaSinceDown.magnitude) > minimumDistance) {
                            state = ControlState.SwipeCamera;
                            break;
                        } 
                        // Holding the first finger past 0.25 seconds counts as a SingleTap. A
                        // Canceled touch instead waits for a possible second tap.
                        if (tapCandidate.fingerId == fingerDown[0] && Time.time > firstTouchTime + minimumTimeUntilMove) {
                            state = ControlState.SingleTap;
                        } else if (touchCount == 0 || tapCandidate.phase == TouchPhase.Canceled) {
                            state = ControlState.WaitingForSecondTap;
                        }
                        break;
                    }
                }
            }
        }

        if (state == ControlState.WaitingForSecondTap) {
            // A Began touch makes a DoubleTap. With no fingers down after 0.3 seconds it settles
            // as SingleTap. Otherwise the wait continues, because the empty-frame reset skips this
            // state.
            if (touchCount > 0) {
                Touch tapCandidate = touches[0];
                if (tapCandidate.phase == TouchPhase.Began) {
                    state = ControlState.DoubleTap;
                }
            } else if (Time.time > firstTouchTime + doubleTapTime) {
                state = ControlState.SingleTap;
            }
        }

        if (state == ControlState.WaitingForMovement) {
            for (int i = 0; i < touchCount; i++) {
                Touch tapCandidate = touches[i];
                if (tapCandidate.phase == TouchPhase.Began) {
                    // A Began touch matches slot 0 only in the frame slot 0 was recorded. Any
                    // Began touch that is neither tracked finger replaces slot 1.
                    if (tapCandidate.fingerId == fingerDown[0] && fingerDownFrame[0] == Time.frameCount) {
                        touch0 = tapCandidate;
                        handledTouch0 = true;
                    } else if (tapCandidate.fingerId != fingerDown[0] && tapCandidate.fingerId != fingerDown[1]) {
                        fingerDown[1] = tapCandidate.fingerId;
                        fingerDownPosition[1] = tapCandidate.position;
                        touch1 = tapCandidate;
                        handledTouch1 = true;
                    }
                }
                // Ended touches are not picked up here, so lifting the first finger leaves
                // handledTouch0 false.
                if (tapCandidate.phase == TouchPhase.Moved || tapCandidate.phase == TouchPhase.Stationary || tapCandidate.phase == TouchPhase.Canceled) {
                    if (tapCandidate.fingerId == fingerDown[0]) {
                        touch0 = tapCandidate;
                        handledTouch0 = true;
                    } else if (tapCandidate.fingerId == fingerDown[1]) {
                        touch1 = tapCandidate;
                        handledTouch1 = true;
                    }
                }
            }
            if (handledTouch0) {
                if (handledTouch1) {
                    // Fingers 200 pixels apart that close to 150 give a deltaDelta of 50, which is
                    // above 35, so this is a zoom. Both fingers moving 30 pixels together keep the
                    // spacing, giving deltaDelta 0, so this is a DoubleSwipe.
                    Vector2 deltaOrig = fingerDownPosition[1] - fingerDownPosition[0];
                    Vector2 delta = touch1.position - touch0.position;
                    Vector2 delta0 = touch0.position - fingerDownPosition[0];
                    Vector2 delta1 = touch1.position - fingerDownPosition[1];
                    float deltaDelta = deltaOrig.magnitude - delta.magnitude;
                    if (Mathf.Abs(deltaDelta) > zoomEpsilon) {
                        state = ControlState.ZoomingCamera;
                    } else if (deltaDelta < 15 && Mathf.Abs(delta0.magnitude) > minimumDistance && Mathf.Abs(delta1.magnitude) > minimumDistance) {
                        state = ControlState.DoubleSwipe;
                    }
                }
            } else {
                // No block handles WaitingForNoFingers, so nothing more is recognised until all
                // fingers lift and the empty-frame check resets.
                state = ControlState.WaitingForNoFingers;
            }
        }

        if (state == ControlState.SwipeCamera) {
            // Index 0 exists, because a frame with no touches has already reset and returned.
            Touch tapCandidate = touches[0];
            deltaSinceDown = tapCandidate.position - fingerDownPosition[0];
        }

        if (state == ControlState.DoubleSwipe) {
            Touch tapCandidate = touches[0];
            deltaSinceDown = tapCandidate.position - fingerDownPosition[0];
        }

        if (state == ControlState.RotatingCamera || state == ControlState.ZoomingCamera) {
            for (int i = 0; i < touchCount; i++) {
                Touch tapCandidate = touches[i];
                if (tapCandidate.phase == TouchPhase.Moved || tapCandidate.phase == TouchPhase.Stationary || tapCandidate.phase == TouchPhase.Canceled) {
                    if (tapCandidate.fingerId == fingerDown[0]) {
                        touch0 = tapCandidate;
                        handledTouch0 = true;
                    } else if (tapCandidate.fingerId == fingerDown[1]) {
                        touch1 = tapCandidate;
                        handledTouch1 = true;
                    }
                }
            }
            // The zoom ends once the first finger is no longer Moved, Stationary or Canceled.
            if (!handledTouch0) {
                state = ControlState.WaitingForNoFingers;
            }
        }
        
		}
    }
	
	void OnGUI(){
	}
	
	void ResetControlState(){
        // -1 marks both finger slots as empty. Down positions and frames are overwritten on the
        // next touch.
        state = ControlState.WaitingForFirstTouch;
        fingerDown[0] = -1;
        fingerDown[1] = -1;
    }

}
