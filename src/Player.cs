/*
 * Drives a runner that moves along z through an eight-sided tube, turning between sides, flipping
 * to the opposite side, falling when no floor lies beneath and reacting to obstacles. Update turns
 * keyboard, gamepad and tap input into one move at a time, queuing a press that arrives
 * mid-animation. FixedUpdate advances speed and distance, steps the current animation's progress
 * from 0 to 1, fades the shadow, checks for falls and obstacle hits, then places the body and
 * camera through UpdatePos. A move records its target pivot and side when it starts, and these are
 * committed only when progress reaches 1, so raycasts in between still test the old lane. Speed
 * only grows after ResetPlayer seeds it above zero and sets the per-level maxSpeed.
 */
using System;
using UnityEngine;

//public vars
public class Player : MonoBehaviour {

                /// <summary>
                /// Played once when distance reaches the level length; ResetPlayer and
                /// HideFountainLensParticleSystem stop and deactivate it.
                /// </summary>
                public ParticleSystem fountainLensParticleSystem;
                
	public Camera mainCamera;
	public GameObject playerBody;
	public GameObject playerBodyHull;
	public GameObject playerShadow;
	public Material playerShadowMaterial;

	/// <summary>
	/// Multiplier applied to currentSpeed each fixed step until it reaches maxSpeed / 60; growth is
	/// geometric, so from the 0.001 that ResetPlayer seeds it takes about 70 steps to reach 0.75.
	/// </summary>
	public float acceleration = 1.1f;
	/// <summary>
	/// Multiplier applied each fixed step once the level length is passed; speed snaps to zero at
	/// or below 0.001.
	/// </summary>
	public float decceleration = 0.9f;
	/// <summary>
	/// Durations are in seconds of dt; with dt of 1/60 a side move lasts 10 steps, a flip 20 and a
	/// fall 60.
	/// </summary>
	public float moveAnimationDuration = 10f / 60f;
	public float jumpAnimationDuration = 20f / 60f;
	public float fallAnimationDuration = 60f / 60f;
	public OctagonGenerator octagonGenerator;
	public OctagonManager octagonManager;
	public GUIManager guiManager;
	public float playerBodySize;
	/// <summary>
	/// Local z of the camera; UpdatePos writes it into localPosition every step, with x and y
	/// jittered while shaking.
	/// </summary>
	public float cameraZOffset = 11f;
	/// <summary>
	/// Downward acceleration during FallDown, applied as gravity * t^2 / 2 with t =
	/// animationProgress * fallAnimationDuration.
	/// </summary>
	public float gravity = 6f;
	/// <summary>
	/// Units per second; divided by 60 to give the per-step cap for currentSpeed. ResetPlayer
	/// overwrites it per level and FixedUpdate overwrites it in endless mode.
	/// </summary>
	public float maxSpeed = 45f;
	public float shadowAlphaAnimationDuration = 0.1f;

	/// <summary>
	/// Scales dt by 0.1 for animation, shake and shadow timing only; distance and elapsedTime still
	/// advance at full rate.
	/// </summary>
	public bool slowMode = false;

	//private vars
	private Vector2 pivot = new Vector2 (0f, 0f);
	/// <summary>
	/// pivot and side together give the player's lane: pivot is the 2D centre the body hangs from
	/// and side picks a direction in 45 degree steps, side 0 putting the body straight below the
	/// pivot.
	/// </summary>
	private int side = 0;

	private float animationDuration;
	private float animationProgress;
	/// <summary>
	/// Distance added to z per fixed step, not per second; distanceTraveled is also the player's
	/// world z.
	/// </summary>
	private float currentSpeed = 0f;
	private float distanceTraveled = 0f;

	/// <summary>
	/// Target of the running move, copied into pivot and side when progress hits 1, so CanFallDown
	/// keeps testing the old lane until then.
	/// </summary>
	private Vector2 animationEndPivot;
	private int animationEndSide;

	/// <summary>
	/// Set in Start to octagonRadius minus half the body size, so the body's edge sits on the floor
	/// line at octagonRadius from the pivot.
	/// </summary>
	private float bodyDistanceFromPivot;
	private float octagonBigRadius;

	/// <summary>
	/// Set when a flip completes and cleared on the next idle step that finds floor; if the player
	/// falls straight after a flip, the fall adds the flip's crossing speed.
	/// </summary>
	private bool jumpedToNothingOnOtherSide = false;
	/// <summary>
	/// A hit only counts when the obstacle's z is beyond hitObstacleZ, so rays that meet the same
	/// obstacle over several steps count it once.
	/// </summary>
	private int hitObstaclesCount = 0;
	private float hitObstacleZ = 0f;
	/// <summary>
	/// Seconds of camera shake left; any positive value makes UpdatePos jitter the camera.
	/// </summary>
	private float cameraShakeTime = 0f;

	/// <summary>
	/// Makes the finish jump and sound happen once; later stops enter WaitForEnd instead.
	/// </summary>
	private bool alreadyJumpedAtTheEnd = false;

	/// <summary>
	/// -1 fades the shadow out, 1 fades it in, 0 holds; shadowAlpha is kept within 0..1.
	/// </summary>
	private int shadowAlphaAnimationDirection;
	private float shadowAlpha;

	/// <summary>
	/// Accumulates unscaled seconds while not falling; shown as the score time and stored as the
	/// endless-mode result.
	/// </summary>
	private double elapsedTime = 0;

	/// <summary>
	/// -1 means no swipe in progress; 1 marks a press recorded in controlTouchStartPos.
	/// </summary>
	private int controlTouchFingerID = -1;
	Vector2 controlTouchStartPos;

	//optimizations
	private Transform shadowTransform;
	private Transform bodyTransform;
	private Transform hullTransform;
	private Transform cameraTransform;
	private Transform thisTransform;

	/// <summary>
	/// Key repeat state: lastKeyCode holds Alpha1 for left, Alpha2 for top, Alpha3 for right, or
	/// Escape once that direction is released; nextKeyCode holds a press made during an animation,
	/// fired on the first idle frame; lastKeyDownTime and lastKeyCodeCounter set the hold-to-repeat
	/// delay.
	/// </summary>
	private float lastKeyDownTime = -1f;
	private KeyCode lastKeyCode = KeyCode.Escape;
	private KeyCode nextKeyCode = KeyCode.Escape;
	private int lastKeyCodeCounter = 0;

	private StripsManager stripsManager;

	/// <summary>
	/// Which motion UpdatePos draws; None means idle and is the only state in which input starts a
	/// move directly.
	/// </summary>
	enum AnimationState 
	{
		None,
		MoveToLeft,
		MoveToLeftInner,
		MoveToLeftOuter,
		MoveToRight,
		MoveToRightInner,
		MoveToRightOuter,
		JumpToTopFromLeft,
		JumpToTopFromRight,
		Jump,
		WaitForEnd,
		FallDown
	}

	private AnimationState animationState;

	void Awake () {
		// Cap the frame rate at 60
		Application.targetFrameRate = 60;
	}

	// Use this for initialization
	void Start () {
		//grab optimizations
		stripsManager = GetComponent<StripsManager>();
		// Component lookups are cached once here and used every step by FixedUpdate and UpdatePos.
		shadowTransform = playerShadow.GetComponent<Transform>();
		bodyTransform = playerBody.GetComponent<Transform>();
		hullTransform = playerBodyHull.GetComponent<Transform>();
		cameraTransform = mainCamera.GetComponent<Transform>();
		thisTransform = GetComponent<Transform>();
		// Replaces the assigned material with the renderer's own material so the alpha written in
		// FixedUpdate affects this shadow.
		playerShadowMaterial = playerShadow.GetComponent<Renderer>().material;

		bodyTransform.localScale = new Vector3 (playerBodySize, playerBodySize, 1f);
		bodyDistanceFromPivot = octagonGenerator.octagonRadius - playerBodySize / 2f;
	}
	
	// Update is called once per frame
	void Update () {
		//handle keyboard controls
		float axisAmplitude = 0.4f;
		// Each direction combines axes and buttons; only one of Fire5 or Fire6 held counts, so
		// holding both gives neither left nor right.
		bool bLeft = Input.GetAxis("Horizontal") < -axisAmplitude || Input.GetAxis("Axis5") < -axisAmplitude || Input.GetAxis("Axis3") < -axisAmplitude || Input.GetButton("Fire5") && !Input.GetButton("Fire6");
		bool bRight = Input.GetAxis("Horizontal") > axisAmplitude || Input.GetAxis("Axis5") > axisAmplitude || Input.GetAxis("Axis3") > axisAmplitude || !Input.GetButton("Fire5") && Input.GetButton("Fire6");
		// Fire1 counts only on the frame it is pressed, while the axes count for as long as they
		// are held.
		bool bTop = Input.GetAxis("Vertical") > axisAmplitude || Input.GetAxis("Axis6") < -axisAmplitude || Input.GetAxis("Axis4") < -axisAmplitude || Input.GetButtonDown("Fire1");
		// Keys are ignored once the level length is reached.
		if(distanceTraveled < octagonManager.GetLevelLength()) {
			// Releasing the direction last used clears lastKeyCode, so the next press of it is
			// accepted at once without the 0.5 s wait.
			if((!bLeft && lastKeyCode == KeyCode.Alpha1) || (!bTop && lastKeyCode == KeyCode.Alpha2) || (!bRight && lastKeyCode == KeyCode.Alpha3)) {
				lastKeyCode = KeyCode.Escape;
			}
			// A direction is accepted when a queued press meets an idle state, or when held and
			// either 0.5 s passed since the last accepted press, another direction was last, or it
			// already repeated once; e.g. holding left fires at once, again after 0.5 s (counter
			// 1), then on every idle frame. Left is tested before right and right before top, so
			// one fires per frame.
			if(nextKeyCode == KeyCode.Alpha1 && animationState == AnimationState.None || bLeft && (Time.timeSinceLevelLoad - lastKeyDownTime > 0.5f || lastKeyCode != KeyCode.Alpha1 || lastKeyCodeCounter > 0)) {
				// During an animation the press is only queued in nextKeyCode, and a later press
				// overwrites it.
				if (animationState == AnimationState.None) {
					nextKeyCode = KeyCode.Escape;
					if(lastKeyCode == KeyCode.Alpha1) {
						lastKeyCodeCounter++;
					} else {
						lastKeyCodeCounter = 0;
					}
					lastKeyCode = KeyCode.Alpha1;
					lastKeyDownTime = Time.timeSinceLevelLoad;
					AudioManager.Instance.MoveLeft();
					HandleLeftMove();
				} else {
					nextKeyCode = KeyCode.Alpha1;
				}
			}
			else if(nextKeyCode == KeyCode.Alpha3 && animationState == AnimationState.None || bRight && (Time.timeSinceLevelLoad - lastKeyDownTime > 0.5f || lastKeyCode != KeyCode.Alpha3 || lastKeyCodeCounter > 0)) {
				if (animationState == AnimationState.None) {
					nextKeyCode = KeyCode.Escape;
					if(lastKeyCode == KeyCode.Alpha3) {
						lastKeyCodeCounter++;
					} else {
						lastKeyCodeCounter = 0;
					}
					lastKeyCode = KeyCode.Alpha3;
					lastKeyDownTime = Time.timeSinceLevelLoad;
					AudioManager.Instance.MoveRight();
					HandleRightMove();
				} else {
					nextKeyCode = KeyCode.Alpha3;
				}
			}
			else if(nextKeyCode == KeyCode.Alpha2 && animationState == AnimationState.None || bTop && (Time.timeSinceLevelLoad - lastKeyDownTime > 0.5f || lastKeyCode != KeyCode.Alpha2 || lastKeyCodeCounter > 0)) {
				if (animationState == AnimationState.None) {
					nextKeyCode = KeyCode.Escape;
					if(lastKeyCode == KeyCode.Alpha2) {
						lastKeyCodeCounter++;
					} else {
						lastKeyCodeCounter = 0;
					}
					lastKeyCode = KeyCode.Alpha2;
					lastKeyDownTime = Time.timeSinceLevelLoad;
					AudioManager.Instance.Flip();
					// The keyboard flip always swings the same way; taps and swipes choose the
					// swing from the screen half.
					JumpToTopFromRight();
				} else {
					nextKeyCode = KeyCode.Alpha2;
				}
			}
		}
		// Taps start moves only while idle; HandleTouches is also called from FixedUpdate.
		if(animationState == AnimationState.None && distanceTraveled < octagonManager.GetLevelLength()) {
			HandleTouches();
		}
	}
	/// <summary>
	/// Order matters here: speed and distance first, then animation progress, shadow fade, fall
	/// start, obstacle check, placement by UpdatePos, and last the end-of-animation commit, which
	/// can start a fall from the new lane in the same step.
	/// </summary>
	void FixedUpdate () {
		//update
		float dt = Time.deltaTime * (slowMode ? 0.1f : 1f);
		// Shake time counts down in scaled time and may end slightly negative, which UpdatePos
		// treats as no shake.
		if(cameraShakeTime > 0f) {
			cameraShakeTime -= dt;
		}
		if(distanceTraveled < octagonManager.GetLevelLength()) {
			// The strip rotation step grows linearly through the level from 0 to 0.5 degrees, with
			// the sign set by the last side move.
			stripsManager.globalAngleStep = distanceTraveled / octagonManager.GetLevelLength() * 0.5f * Mathf.Deg2Rad * stripsManager.globalAngleStepSign;
			if(octagonManager.IsEndlessMode()) {
				// In endless mode the cap rises with distance: at 0 it is 0.75 * 60 = 45, and it
				// reaches the 1.055 * 60 = 63.3 ceiling when d reaches 1.
				float d = distanceTraveled * 0.00012602395f;
					maxSpeed = 0.75f + 0.305f * d;
					if(maxSpeed > 1.055f) {
						maxSpeed = 1.055f;
					}
					maxSpeed *= 60f;
			}
			// Speed only grows here and is clamped to maxSpeed / 60 per step; if maxSpeed drops
			// below it, it stays unchanged.
			if(currentSpeed < maxSpeed / 60f) {
				currentSpeed *= acceleration;
				if(currentSpeed > maxSpeed / 60f) {
					currentSpeed = maxSpeed / 60f;
				}
			}
		} else {
                        // Once past the level length the finish effect starts, shake stops and
                        // speed decays by decceleration per step.
                        if(!fountainLensParticleSystem.isPlaying) {
                            Debug.Log(elapsedTime);
                            fountainLensParticleSystem.gameObject.SetActive(true);
                            fountainLensParticleSystem.Play();
                        }
			cameraShakeTime = 0f;
			currentSpeed *= decceleration;
			// When the player has stopped: the first time a double-length jump plays with the
			// finish sound; after it, the next idle step enters WaitForEnd, whose completion shows
			// the result.
			if(currentSpeed <= 0.001f) {
				currentSpeed = 0f;
				if(!alreadyJumpedAtTheEnd) {
					alreadyJumpedAtTheEnd = true;
					Jump();
					
					AudioManager.Instance.FinishLine();
				} else if(animationState == AnimationState.None) {
					WaitForEnd();
				}
			}
		}
		// Distance and time freeze during a fall, so the recorded result is where the floor ran
		// out.
		if(animationState != AnimationState.FallDown) {
			distanceTraveled += currentSpeed;
			elapsedTime += Time.deltaTime;
		}

		// Progress grows by dt / animationDuration and is clamped to 1; e.g. a flip of 20/60 s
		// with dt 1/60 gains 0.05 per step.
		if(animationState != AnimationState.None && animationProgress < 1f) {
			animationProgress += 1f / animationDuration * dt;
			if(animationProgress > 1f) {
				animationProgress = 1f;
			}
		}

		//handle animation
		if(CanFallDown(false) && distanceTraveled > 1f && distanceTraveled < octagonManager.GetLevelLength()) {
			// With no floor under the current lane (ignored in the first unit of distance and
			// after the finish) the shadow fades out; otherwise it fades back in, except during
			// jumps, which start their own fade-out.
			shadowAlphaAnimationDirection = -1;
		} else if(animationState != AnimationState.Jump && animationState != AnimationState.JumpToTopFromLeft && animationState != AnimationState.JumpToTopFromRight) {
			shadowAlphaAnimationDirection = 1;
		}
		// The colour is written before this step's alpha change, so the material lags the value by
		// one step.
		playerShadowMaterial.SetColor("_Color", new Color(1f, 1f, 1f, shadowAlpha));
		if(shadowAlphaAnimationDirection < 0) {
			// shadowAlphaAnimationDuration is the full fade time; at 0.1 s and dt 1/60 a fade
			// takes 6 steps.
			shadowAlpha -= dt / shadowAlphaAnimationDuration;
			if(shadowAlpha < 0f) {
				shadowAlpha = 0f;
				shadowAlphaAnimationDirection = 0;
			}
		} else if(shadowAlphaAnimationDirection > 0) {
			shadowAlpha += dt / shadowAlphaAnimationDuration;
			if(shadowAlpha > 1f) {
				shadowAlpha = 1f;
				shadowAlphaAnimationDirection = 0;
			}
		}
		
		guiManager.UpdateScoreLabel((float)elapsedTime, distanceTraveled);
		
		// A press is recorded as a swipe start even while busy, so a swipe begun during an
		// animation can still complete once idle.
		if(Input.GetMouseButtonDown(0)) {
			controlTouchStartPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			controlTouchFingerID = 1; //mouse
		}
		if(animationState == AnimationState.None) {
			// Idle with no floor under the lane starts a fall; idle with floor clears the
			// post-flip flag, shows the shadow fully and reads taps.
			if(CanFallDown(false) && distanceTraveled > 1f && distanceTraveled < octagonManager.GetLevelLength()) {
				animationDuration = fallAnimationDuration;
				animationState = AnimationState.FallDown;
				AudioManager.Instance.FallDown();
			} else if(distanceTraveled < octagonManager.GetLevelLength()) {
				jumpedToNothingOnOtherSide = false;
				shadowAlpha = 1f;
				
				//handle touches
				HandleTouches();
			}
		}
		// Obstacles are not checked during flips, so crossing the tube cannot register hits.
		if(animationState != AnimationState.JumpToTopFromLeft && animationState != AnimationState.JumpToTopFromRight) {
			CheckObstacleHit();
		}
		
		//change pos
		UpdatePos();
		
		//update camera position
		octagonManager.UpdateCameraZPos(cameraTransform.position.z);
		
		// The finished animation resolves: a fall stores the result and ends the game, WaitForEnd
		// ends an endless run or marks the level finished, and any other state commits its target
		// pivot and side.
		if(animationProgress >= 1f) {
			if(animationState == AnimationState.FallDown) {
				if(octagonManager.IsEndlessMode()) {
					octagonManager.UpdateLevelTime((float)elapsedTime);
				} else {
					octagonManager.UpdateLevelDistance(distanceTraveled);
				}
				GameOver();
			} else if(animationState == AnimationState.WaitForEnd) {
				if(octagonManager.IsEndlessMode()) {
					octagonManager.UpdateLevelTime((float)elapsedTime);
					GameOver();
				} else {
					octagonManager.UpdateLevelDistance(octagonManager.GetLevelLength());
					octagonManager.UpdateFinishedLevelIndex(octagonManager.GetCurrentLevelIndex());
					
					if(octagonManager._AndroidTV) {
						guiManager.ShowTVFinish();
					} else {
						guiManager.ShowFinish();
					}
				}
			} else {
				pivot = animationEndPivot;
				side = animationEndSide;
			}
			// After a flip the flag makes a fall from the new side carry the crossing speed.
			if(animationState == AnimationState.JumpToTopFromLeft || animationState == AnimationState.JumpToTopFromRight) {
				jumpedToNothingOnOtherSide = true;
			}
			animationState = AnimationState.None;
			animationProgress = 0f;
			// The committed lane is checked at once, so a move onto a gap starts falling in the
			// same step.
			if(CanFallDown(false) && distanceTraveled > 1f && distanceTraveled < octagonManager.GetLevelLength()) {
				animationDuration = fallAnimationDuration;
				animationState = AnimationState.FallDown;
				
				AudioManager.Instance.FallDown();
			}
		}
	}

	/// <summary>
	/// Prefers turning onto the adjacent side around the same pivot, then the move around the outer
	/// pivot, each first checked at the z reached when the move ends and then at the current z; if
	/// neither has floor, a flat move to the next pivot is made unchecked, which may end in a fall.
	/// </summary>
	void HandleLeftMove() {
		// Also sets the strips' close rotation to one degree leftward and the global step's sign
		// to negative.
		stripsManager.closeAngleStep = -Mathf.Deg2Rad;
		stripsManager.globalAngleStepSign = -1f;
		
		if(CanMoveToLeftInner(true)) {
			MoveToLeftInner();
		} else if(CanMoveToLeftOuter(true)) {
			MoveToLeftOuter();
		} else if(CanMoveToLeftInner(false)) {
			MoveToLeftInner();
		} else if(CanMoveToLeftOuter(false)) {
			MoveToLeftOuter();
		} else {
			MoveToLeft();
		}
	}

	void HandleRightMove() {
		stripsManager.closeAngleStep = Mathf.Deg2Rad;
		stripsManager.globalAngleStepSign = 1f;
		
		if(CanMoveToRightInner(true)) {
			MoveToRightInner();
		} else if(CanMoveToRightOuter(true)) {
			MoveToRightOuter();
		} else if(CanMoveToRightInner(false)) {
			MoveToRightInner();
		} else if(CanMoveToRightOuter(false)) {
			MoveToRightOuter();
		} else {
			MoveToRight();
		}
	}

	/// <summary>
	/// Tap mode reacts on press; swipe mode reacts while the button is held once the drag passes
	/// the threshold. Both rely on controlTouchStartPos.
	/// </summary>
	void HandleTouches() {
		//handle touches
		if(Input.GetMouseButtonDown(0)) {

			controlTouchStartPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			controlTouchFingerID = 1; //mouse
			
			//compute resolution for touch regions
			float targetRatio = (float)Screen.width / (float)Screen.height;
			// Maps the tap into a virtual screen 640 high with matching width, so the excluded
			// top-right corner is 88 by 88 units at any resolution; e.g. 1920x1080 gives width
			// 1137.8, and a tap at (1800, 1000) maps to (1066.7, 592.6), inside the corner.
			float touchControlResolutionX = targetRatio * 640f;
			float touchControlX = controlTouchStartPos.x / Screen.width * touchControlResolutionX;
			float touchControlY = controlTouchStartPos.y / Screen.height * 640f;
			
			bool tapInTopRightCorner = touchControlX > touchControlResolutionX - 88f && touchControlY > 552f;
			
			if(!octagonManager.IsSwipeControls() && !tapInTopRightCorner) {
				// mousePosition starts at the bottom-left, so this is the lower half: its left or
				// right half moves; the upper half flips, swinging by which half was tapped.
				if(Input.mousePosition.y < Screen.height / 2) {
					float width = Screen.width / 2;
					if(Input.mousePosition.x < width) {
						AudioManager.Instance.MoveLeft();
						HandleLeftMove();
					}
					else if(Input.mousePosition.x > Screen.width - width) {
						AudioManager.Instance.MoveRight();
						HandleRightMove();
					}
				} else {

					AudioManager.Instance.Flip();
					if (Input.mousePosition.x > Screen.width * 0.5f) {
						JumpToTopFromLeft();
					} 
					else {
						JumpToTopFromRight();
					}
				}
			}
		}

		if(Input.GetMouseButton(0) && octagonManager.IsSwipeControls() && controlTouchFingerID != -1) {
			//evaluate direction of swipe
			Vector2 controlTouchEndPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - controlTouchStartPos;
			// Drag length divided by Screen.dpi; a swipe counts after 0.153 of that unit.
			float dist = controlTouchEndPos.magnitude / Screen.dpi;
			if(dist > 0.153f) {
				// Angle folded to 0..360: right within 45 degrees of horizontal, left around 180,
				// up between 45 and 135; a downward drag starts nothing but still ends the swipe.
				float angle = Mathf.Atan2(controlTouchEndPos.y, controlTouchEndPos.x) * Mathf.Rad2Deg;
				if(angle < 0f) {
					angle += 360f;
				}

				if(angle <= 45f || angle > 315f) {
					AudioManager.Instance.MoveRight();
					HandleRightMove();
				} else if(angle >= 135f && angle <= 225f) {
					AudioManager.Instance.MoveLeft();
					HandleLeftMove();
				} else if(angle > 45f && angle <= 135f) {

					AudioManager.Instance.Flip();
					if (controlTouchStartPos.x > Screen.width * 0.5f) {
						JumpToTopFromLeft();
					}
					else {
						JumpToTopFromRight();
					}
				}
				// Clearing the ID lets one swipe trigger at most one move until the next press.
				controlTouchFingerID = -1;
			}
		}
	}

	/// <summary>
	/// Each Move and Jump method only sets state, duration and target lane; UpdatePos animates it
	/// and FixedUpdate commits it. Inner moves keep the pivot and change the side.
	/// </summary>
	void MoveToLeftInner() {
		animationState = AnimationState.MoveToLeftInner;
		animationDuration = moveAnimationDuration;
		animationEndPivot = pivot;
		animationEndSide = octagonGenerator.LeftInnerSide(side);
	}

	/// <summary>
	/// Outer moves change both pivot and side.
	/// </summary>
	void MoveToLeftOuter() {
		animationState = AnimationState.MoveToLeftOuter;
		animationDuration = moveAnimationDuration;
		animationEndPivot = octagonGenerator.LeftOuterPivot(pivot,side);
		animationEndSide = octagonGenerator.LeftOuterSide(side);
	}

	/// <summary>
	/// The flat move changes the pivot and keeps the side.
	/// </summary>
	void MoveToLeft() {
		animationState = AnimationState.MoveToLeft;
		animationDuration = moveAnimationDuration;
		animationEndPivot = octagonGenerator.LeftPivot(pivot,side);
		animationEndSide = side;
	}

	void MoveToRightInner() {
		animationState = AnimationState.MoveToRightInner;
		animationDuration = moveAnimationDuration;
		animationEndPivot = pivot;
		animationEndSide = octagonGenerator.RightInnerSide(side);
	}
	
	void MoveToRightOuter() {
		animationState = AnimationState.MoveToRightOuter;
		animationDuration = moveAnimationDuration;
		animationEndPivot = octagonGenerator.RightOuterPivot(pivot,side);
		animationEndSide = octagonGenerator.RightOuterSide(side);
	}
	
	void MoveToRight() {
		
		animationState = AnimationState.MoveToRight;
		animationDuration = moveAnimationDuration;
		animationEndPivot = octagonGenerator.RightPivot(pivot,side);
		animationEndSide = side;
	}

	/// <summary>
	/// Flips keep the pivot and land on the opposing side; the two variants differ only in swing
	/// direction in UpdatePos.
	/// </summary>
	void JumpToTopFromLeft() {
		animationState = AnimationState.JumpToTopFromLeft;
		animationDuration = jumpAnimationDuration;
		animationEndPivot = pivot;
		animationEndSide = octagonGenerator.OpposingSide(side);
		shadowAlphaAnimationDirection = -1;
	}

	void JumpToTopFromRight() {
		animationState = AnimationState.JumpToTopFromRight;
		animationDuration = jumpAnimationDuration;
		animationEndPivot = pivot;
		animationEndSide = octagonGenerator.OpposingSide(side);
		shadowAlphaAnimationDirection = -1;
	}
	
	/// <summary>
	/// Used at the finish; lasts twice the flip time, with two full body rotations in UpdatePos.
	/// </summary>
	void Jump() {
		animationState = AnimationState.Jump;
		animationDuration = jumpAnimationDuration * 2f;
		shadowAlphaAnimationDirection = -1;
	}
	
	/// <summary>
	/// Waits twice the flip time; its completion shows the finish or, in endless mode, ends the
	/// game.
	/// </summary>
	void WaitForEnd() {
		animationState = AnimationState.WaitForEnd;
		animationDuration = jumpAnimationDuration * 2f;
	}
	
	/// <summary>
	/// Each check tests for floor on the lane its move would end on.
	/// </summary>
	bool CanMoveToLeft(bool useFuturePos) {
		return RayCastSideFromPivot(octagonGenerator.LeftPivot(pivot,side), side, useFuturePos);
	}
	
	bool CanMoveToLeftOuter(bool useFuturePos) {
		return RayCastSideFromPivot(octagonGenerator.LeftOuterPivot(pivot,side), octagonGenerator.LeftOuterSide(side), useFuturePos);
	}
	
	bool CanMoveToLeftInner(bool useFuturePos) {
		return RayCastSideFromPivot(pivot, octagonGenerator.LeftInnerSide(side), useFuturePos);
	}
	
	bool CanMoveToRight(bool useFuturePos) {
		return RayCastSideFromPivot(octagonGenerator.RightPivot(pivot,side), side, useFuturePos);
	}
	
	bool CanMoveToRightOuter(bool useFuturePos) {
		return RayCastSideFromPivot(octagonGenerator.RightOuterPivot(pivot,side), octagonGenerator.RightOuterSide(side), useFuturePos);
	}
	
	bool CanMoveToRightInner(bool useFuturePos) {
		return RayCastSideFromPivot(pivot, octagonGenerator.RightInnerSide(side), useFuturePos);
	}
	
	bool CanJumpToTop(bool useFuturePos) {
		return RayCastSideFromPivot(pivot, octagonGenerator.OpposingSide(side), useFuturePos);
	}
	
	/// <summary>
	/// True when the current lane has no floor part; callers add the distance range checks.
	/// </summary>
	bool CanFallDown(bool useFuturePos) {
		return !RayCastSideFromPivot(pivot, side, useFuturePos);
	}
	
	/// <summary>
	/// Casts against layer 8 only. The ray points from pivot toward OpposingPivot(pivot, side); Ray
	/// normalises its direction, so the origin moves octagonRadius - octagonPartHeight / 2 along it
	/// and the cast spans octagonPartHeight, a window centred on that side's floor line. The
	/// parameters shadow the fields of the same names.
	/// </summary>
	bool RayCastSideFromPivot(Vector2 pivot, int side, bool useFuturePos) {
		RaycastHit hit;
		
		// Look-ahead covers one side move at the current speed: moveAnimationDuration * 60 steps *
		// currentSpeed, e.g. 10 * 0.75 = 7.5 units.
		float zCoord = distanceTraveled + (useFuturePos ? moveAnimationDuration * 60f * currentSpeed : 0f);

		Ray ray = new Ray();
		ray.origin = Vector2To3(pivot, zCoord);
		Vector2 endPivot = octagonGenerator.OpposingPivot(pivot, side);
		Vector3 endPos = Vector2To3(endPivot, zCoord);
		ray.direction = endPos - ray.origin;
		ray.origin += ray.direction * (octagonGenerator.octagonRadius - octagonGenerator.octagonPartHeight / 2f);
		if (Physics.Raycast(ray, out hit, octagonGenerator.octagonPartHeight, 1 << 8)) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Casts along the player's local down for octagonRadius against layer 9; each new obstacle
	/// sets the shake to (30n - 20) / 60 s, so 1/6 s after the first hit and 2/3 s after the
	/// second.
	/// </summary>
	void CheckObstacleHit() {
		RaycastHit hit;
		Ray obstacleRay = new Ray();
		obstacleRay.origin = thisTransform.position;
		obstacleRay.direction = thisTransform.TransformDirection(new Vector3(0f, -1f, 0f));
		if(Physics.Raycast(obstacleRay, out hit, octagonGenerator.octagonRadius, 1 << 9)) {
			Vector3 obstaclePos = hit.collider.gameObject.transform.position;
			
			if(obstaclePos.z > hitObstacleZ) {
                                AudioManager.Instance.HitObstacle();
				hitObstacleZ = obstaclePos.z;
				hitObstaclesCount++;
				cameraShakeTime = ((30 * hitObstaclesCount) - 20) / 60f;
			}
		}
	}
	
	Vector3 Vector2To3(Vector2 vec2, float zCoord) {
		return new Vector3(vec2.x, vec2.y, zCoord);
	}
	
	/// <summary>
	/// Body centre for a lane: angle side * 45 degrees minus 90, so side 0 is straight below the
	/// pivot at bodyDistanceFromPivot.
	/// </summary>
	Vector2 PlayerBodyPosXY(Vector2 pivot, int side) {
		float angle = side * Mathf.PI / 4f - Mathf.PI / 2f;
		return PositionAtCircle(pivot, angle, bodyDistanceFromPivot);
	}

	/// <summary>
	/// Intersects two infinite lines, each through two points, by solving a * x + b * y = c for
	/// both; parallel lines give det zero and a non-finite result.
	/// </summary>
	Vector2 IntersectLines (Vector2 line1V1, Vector2 line1V2, Vector2 line2V1, Vector2 line2V2)
	{
		// calculate first line coefficients
		float a1 = line1V2.y - line1V1.y;
		float b1 = line1V1.x - line1V2.x;
		float c1 = a1 * line1V1.x + b1 * line1V1.y;
		
		// calcluate second line coefficients
		float a2 = line2V2.y - line2V1.y;
		float b2 = line2V1.x - line2V2.x;
		float c2 = a2 * line2V1.x + b2 * line2V1.y;
		
		// calculate intersection point
		float det = a1 * b2 - a2 * b1;
		float intX = (b2 * c1 - b1 * c2) / det;
		float intY = (a1 * c2 - a2 * c1) / det;
		
		// create the result structure ....
		return new Vector2(intX, intY);
	}
	
	/// <summary>
	/// During an outer move the root swings on a circle of radius 2R about the outer pivot (R =
	/// octagonRadius); this returns the body centre's distance from that outer pivot along the
	/// current swing angle, by intersecting that ray with a path of four straight pieces from the
	/// start body position to the end one through corner points beyond the edge.
	/// </summary>
	float PlayerBodyDistanceFromOuterPivotForOuterMoveAnimation() {
		bool right = animationState == AnimationState.MoveToRightOuter;
		
		// x is tan(pi/8) * R and y is half the body size divided by cos(pi/8); outerTrianglePhi is
		// the swept angle at which the first piece hands over.
		Vector2 outerTrianglePoint = new Vector2(Mathf.Tan(Mathf.PI / 8f) * octagonGenerator.octagonRadius, playerBodySize / 2f / Mathf.Cos(Mathf.PI / 8f));
		float outerTrianglePhi = Mathf.Atan(outerTrianglePoint.x / (outerTrianglePoint.y + octagonGenerator.octagonRadius));
		
		float outerCircleRadius = octagonGenerator.octagonRadius / Mathf.Cos(Mathf.PI / 8f) + playerBodySize / 2f / Mathf.Cos(Mathf.PI / 8f);
		
		Vector2 outerPivot = octagonGenerator.OpposingPivot(pivot, side);
		int outerSide = octagonGenerator.OpposingSide(side);
		
		float outerCircleStartAngle = outerSide * Mathf.PI / 4f - Mathf.PI / 2f + animationProgress * Mathf.PI / 4f * (right ? -1 : 1);
		Vector2 circleStartPos = PositionAtCircle(outerPivot, outerCircleStartAngle, outerCircleRadius);
		
		Vector2 xyPos1 = PlayerBodyPosXY(pivot, side);
		Vector2 xyPos2 = pivot + octagonGenerator.TransformVectorFromBottomSideSpaceToAnySideSpace(new Vector2(outerTrianglePoint.x * (right ? 1 : -1), outerTrianglePoint.y - octagonGenerator.octagonRadius), side);
		
		float outerCircleTriangleAngle = outerSide * Mathf.PI / 4f - Mathf.PI / 2f + Mathf.PI / 8f * (right ? -1 : 1);
		Vector2 circlePos1 = PositionAtCircle(outerPivot, outerCircleTriangleAngle, outerCircleRadius);
		
		Vector2 circlePos2 = animationEndPivot + octagonGenerator.TransformVectorFromBottomSideSpaceToAnySideSpace(new Vector2(outerTrianglePoint.x * (right ? -1 : 1), outerTrianglePoint.y - octagonGenerator.octagonRadius), animationEndSide);
		Vector2 xyPos2End = PlayerBodyPosXY(animationEndPivot, animationEndSide);
		
		// Pieces by swept angle: below outerTrianglePhi the first, up to pi/4 - outerTrianglePhi
		// the second or third split at progress 0.5, then the last.
		if(animationProgress * (Mathf.PI / 4f) < outerTrianglePhi) {
			return (IntersectLines(xyPos1, xyPos2, outerPivot, circleStartPos) - outerPivot).magnitude;
		}
		
		if(animationProgress * (Mathf.PI / 4f) < Mathf.PI / 4f - outerTrianglePhi) {
			if(animationProgress < 0.5f) {
				return (IntersectLines(xyPos2, circlePos1, outerPivot, circleStartPos) - outerPivot).magnitude;
			} else {
				return (IntersectLines(circlePos1, circlePos2, outerPivot, circleStartPos) - outerPivot).magnitude;
			}
		}
		return (IntersectLines(circlePos2, xyPos2End, outerPivot, circleStartPos) - outerPivot).magnitude;
	}
	
	/// <summary>
	/// Point at angle (radians from +x, counter-clockwise) and radius about center.
	/// </summary>
	Vector2 PositionAtCircle(Vector2 center, float angle, float radius) {
		Vector2 sidePosition = new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
		return center + sidePosition;
	}
	
	/// <summary>
	/// Places the player from lane and animation state: the root sits at newPivot with z =
	/// distanceTraveled and is rolled by angle, the body is offset along local y by bodyOffsetY,
	/// hull and shadow get their own rotations, and the camera follows. One animation branch
	/// applies per call.
	/// </summary>
	void UpdatePos() {
		Vector2 newPivot = pivot;
		float angle = side * Mathf.PI / 4f;
		float rotation = 0f;
		float rotationBody = 0f;
		float bodyOffsetY = -bodyDistanceFromPivot;
		float rotationShadow = 0f;
		
		// fullProgress rises from 0 to 1 over the first half and falls back to 0: progress 0.25 or
		// 0.75 gives 0.5.
		float fullProgress = animationProgress < 0.5f ? animationProgress * 2f : 1f - (animationProgress - 0.5f) * 2f;
		
		float hullSwingProgress;
		// hullSwingProgress goes from 0 to 1 by 0.25, down to -1 at 0.75 and back to 0 at 1, being
		// 0 at 0.5; scaled by pi/20 it tilts the shadow by up to 9 degrees.
		if(animationProgress < 0.25f) {
			hullSwingProgress = animationProgress * 4f;
		} else if(animationProgress < 0.75f) {
			hullSwingProgress = 1f - (animationProgress - 0.25f) * 4f;
		} else {
			hullSwingProgress = -(1f - animationProgress) * 4f;
		}
		
		if(animationState == AnimationState.MoveToLeft) {
			newPivot = Vector2.Lerp(pivot, animationEndPivot, animationProgress);
			rotationBody += animationProgress * Mathf.PI / 4f;
		} else if(animationState == AnimationState.MoveToLeftInner) {
			angle -= animationProgress * Mathf.PI / 4f;
			rotationBody += animationProgress * Mathf.PI / 4f;
			
			rotationShadow = hullSwingProgress * Mathf.PI / 20f;
		} else if(animationState == AnimationState.MoveToLeftOuter) {
			Vector2 outerPivot = octagonGenerator.OpposingPivot(pivot, side);
			float animationPosAngle = side * Mathf.PI / 4f + Mathf.PI / 2f + animationProgress * Mathf.PI / 4f;
			// The pivot travels a circle of radius 2R about the outer pivot, and the body offset
			// uses the distance found by PlayerBodyDistanceFromOuterPivotForOuterMoveAnimation.
			newPivot = PositionAtCircle(outerPivot,animationPosAngle,octagonGenerator.octagonRadius * 2);
			angle += animationProgress * Mathf.PI / 4f;
			rotationBody += animationProgress * Mathf.PI / 4f;
			
			bodyOffsetY = -2f * octagonGenerator.octagonRadius + PlayerBodyDistanceFromOuterPivotForOuterMoveAnimation();
			
			rotationShadow = -hullSwingProgress * Mathf.PI / 20f;
		} else if(animationState == AnimationState.MoveToRight) {
			newPivot = Vector2.Lerp(pivot, animationEndPivot, animationProgress);
			rotationBody -= animationProgress * Mathf.PI / 4f;
		} else if(animationState == AnimationState.MoveToRightInner) {
			angle += animationProgress * Mathf.PI / 4f;
			rotationBody -= animationProgress * Mathf.PI / 4f;
			
			rotationShadow = -hullSwingProgress * Mathf.PI / 20f;
		} else if(animationState == AnimationState.MoveToRightOuter) {
			Vector2 outerPivot = octagonGenerator.OpposingPivot(pivot, side);
			float animationPosAngle = side * Mathf.PI / 4f + Mathf.PI / 2f - animationProgress * Mathf.PI / 4f;
			newPivot = PositionAtCircle(outerPivot,animationPosAngle,octagonGenerator.octagonRadius * 2);
			angle -= animationProgress * Mathf.PI / 4f;
			rotationBody -= animationProgress * Mathf.PI / 4f;
			
			bodyOffsetY = -2f * octagonGenerator.octagonRadius + PlayerBodyDistanceFromOuterPivotForOuterMoveAnimation();
			
			rotationShadow = hullSwingProgress * Mathf.PI / 20f;
		} else if(animationState == AnimationState.JumpToTopFromLeft) {
			//swing
			angle -= animationProgress * Mathf.PI;
			
			//jump height
			rotation = animationProgress * Mathf.PI * 2f;
			// The body rises from the floor (offset -bodyDistanceFromPivot) to the pivot at
			// mid-flip and back while spinning once; the swing of pi turns the root to the
			// opposite side.
			bodyOffsetY = bodyDistanceFromPivot * (fullProgress - 1f);
		} else if(animationState == AnimationState.JumpToTopFromRight) {
			//swing
			angle += animationProgress * Mathf.PI;
			
			//jump height
			rotation = animationProgress * Mathf.PI * 2f;
			bodyOffsetY = bodyDistanceFromPivot * (fullProgress - 1f);
		} else if(animationState == AnimationState.Jump) {
			//jump height
			rotation = animationProgress * Mathf.PI * 4f;
			// Twice a flip's rotation, so two spins, with no lane change.
			bodyOffsetY = bodyDistanceFromPivot * (fullProgress - 1f);
		} else if(animationState == AnimationState.FallDown) {
			// Fall offset grows as gravity * t^2 / 2 with t = progress * fallAnimationDuration;
			// after a flip it also adds t times the crossing speed 2R / jumpAnimationDuration.
			// E.g. gravity 6 at t = 1 drops 3 units.
			bodyOffsetY = -bodyDistanceFromPivot - gravity * Mathf.Pow(animationProgress * fallAnimationDuration, 2f) / 2f - (jumpedToNothingOnOtherSide ? 2f * octagonGenerator.octagonRadius / jumpAnimationDuration * animationProgress * fallAnimationDuration : 0f);
		}
		
			thisTransform.position = Vector2To3(newPivot, distanceTraveled);
		thisTransform.eulerAngles = new Vector3(0f, 0f, angle * Mathf.Rad2Deg);
		
		// Shake jitters x and y by up to half of 1 + 0.25 per obstacle hit, e.g. up to 0.75 either
		// way after two hits.
		if(cameraShakeTime > 0f) {
			float cameraRange = 1 + 0.25f * hitObstaclesCount;
			cameraTransform.localPosition = new Vector3((UnityEngine.Random.value - 0.5f) * cameraRange, (UnityEngine.Random.value - 0.5f) * cameraRange, cameraZOffset);
		} else {
			cameraTransform.localPosition = new Vector3(0f, 0f, cameraZOffset);
		}
		// Looking at the root with the root's up keeps the camera rolled with the player's side.
		cameraTransform.LookAt(thisTransform.position, thisTransform.up);
		bodyTransform.localPosition = new Vector3(0f, bodyOffsetY, 0f);
		bodyTransform.localEulerAngles = new Vector3(rotation * Mathf.Rad2Deg, 0f, 0f);
		hullTransform.localEulerAngles = new Vector3(0f, 0f, rotationBody * Mathf.Rad2Deg);
		shadowTransform.localEulerAngles = new Vector3(90f, 0f, rotationShadow * Mathf.Rad2Deg);
	}

	/// <summary>
	/// Android TV uses its own game-over screen, given the same time and distance.
	/// </summary>
	void GameOver() {
		if(octagonManager._AndroidTV) {
			guiManager.ShowTVGameOver((float)elapsedTime, distanceTraveled);
		} else {
			guiManager.ShowGameOver((float)elapsedTime, distanceTraveled);
		}
	}

	/// <summary>
	/// Restores every run variable, sets the per-level speed and places player and camera at once;
	/// currentSpeed starts at 0.001 because the multiplicative acceleration cannot grow from zero.
	/// </summary>
	public void ResetPlayer() {
		nextKeyCode = KeyCode.Escape;
		lastKeyCode = KeyCode.Escape;
		lastKeyCodeCounter = 0;
		lastKeyDownTime = -1f;
		controlTouchFingerID = -1; //no touch
		
		animationState = AnimationState.None;
		distanceTraveled = 0f;
		animationProgress = 0f;
		currentSpeed = 0.001f;
		pivot = new Vector2 (0f, 0f);
		side = 0;
		cameraShakeTime = 0f;
		hitObstaclesCount = 0;
		hitObstacleZ = 0f;
		
		alreadyJumpedAtTheEnd = false;
		
		shadowAlphaAnimationDirection = 0;
		shadowAlpha = 1f;
		
		elapsedTime = 0;
		
		// Level caps before the * 60: levels 0-9 give 0.55 + 0.015 per level (0.685 at 9); level
		// 10 matches no branch and keeps 0.75; 11-35 add 0.01 per level over 10 (0.85 at 20);
		// 36-44 give 1; 45-54 give 1.0 + 0.0025 per level over 44; 55 and up give 1.025. Endless
		// mode starts at 0.75.
		maxSpeed = 0.75f;
		if(!octagonManager.IsEndlessMode()) {
			int currentLevelIndex = octagonManager.GetCurrentLevelIndex();
			if(currentLevelIndex < 10) {
				maxSpeed = 0.55f + currentLevelIndex * 0.015f;
			} else if(currentLevelIndex > 10 && currentLevelIndex < 36) {
				maxSpeed += (currentLevelIndex - 10) * 0.01f;
			} else if(currentLevelIndex > 35 && currentLevelIndex < 45) {
				maxSpeed = 1f;
			} else if(currentLevelIndex > 44 && currentLevelIndex < 55) {
				maxSpeed += 0.25f + (currentLevelIndex - 44) * 0.0025f;
			} else if(currentLevelIndex > 54) {
				maxSpeed = 1.025f;
			}
		}
		maxSpeed *= 60f;
		
		// Also stops and hides the finish effect left from the previous run.
		stripsManager.ResetStrips();
                fountainLensParticleSystem.Stop();
                fountainLensParticleSystem.gameObject.SetActive(false);
		
		guiManager.UpdateScoreLabel((float)elapsedTime, distanceTraveled);
		
		// Positions everything before the first FixedUpdate so the first frame shows the start
		// lane.
		UpdatePos();
		
		//update camera position
		octagonManager.UpdateCameraZPos(cameraTransform.position.z);
	}
	
	/// <summary>
	/// Toggles only playerBody.
	/// </summary>
	public void HideGameplayObjects() {
		playerBody.SetActive(false);
	}

	public void ShowGameplayObjects() {
		playerBody.SetActive(true);
	}

        public void HideFountainLensParticleSystem() {
                fountainLensParticleSystem.Stop();
                fountainLensParticleSystem.gameObject.SetActive(false);
        }
}
