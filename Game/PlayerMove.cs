using UnityEngine;
using System.Collections;

/// <summary>
/// The player's movement controller: it rolls the ball forward while Move Forward is held, steers
/// it, turns it around, bounces it on the pads, grows it with each bounce on a new pad, counts the
/// max bounces once it is fully grown, shrinks it back on the floor and the walls, and runs the
/// end of the level on the exit stage.
/// </summary>
[System.Serializable]
public class PlayerMove : MonoBehaviour {
	//Public Variables
	public float moveSpeed = 6.0f;
	public float steerSpeed = 150.0f; //Degrees per second at full steering input
	public float turnDamping = 8.0f; //How fast the move direction follows the target direction
	public float bounceHeight = 2.0f; //Bounce height at the start scale; it grows with the scale
	public float dblBounceMultiplier = 2.0f; //Double bounce pads send the player this much higher
	public float startScale = 1.0f;
	public float scaleStep = 0.25f; //Scale added per growth step
	public int maxBuildup = 4; //Growth steps (new pads in a row) until the player is fully grown and max bounces count
	public float fallDistance = 20.0f; //How far below the start the player may fall before being restored
	public float levelSuccessTime = 5.0f; //Seconds the level success screen shows before the next level
	public float stickyTime = 2.0f; //Seconds the player stays stuck on a sticky pad
	public int restoreUses = 3; //Falls that a safety cube catches before it is used up
	//Private Variables
	private Vector3 moveDir = Vector3.forward;
	private Vector3 targetDir = Vector3.forward;
	private Transform parentTR;
	private bool isEnabled = false;
	private bool moveInput = false;
	private bool allowForward = true, allowBackward = true, allowLeft = true, allowRight = true, allowUp = true, allowDown = true;
	private bool isFlipping = false;
	private int consecutiveJumpPads = 1; //1 + the new pads bounced on in a row; the growth steps follow it
	private int consecutiveMaxBounces = 0;
	private int lastCollisionID = 0;
	private bool maxScaleActive = false;
	private bool forceFieldHitActive = false;
	private bool isExiting = false;
	private bool doPitchChange = false;
	private StickyPad currentStickyPad;
	private SavePad currentSavePad;
	private int restoreUsesLeft = 0;
	private Transform restoreTR;
	private Rigidbody body;
	
	public void Awake () {
		body = rigidbody;
	}
	
	//INPUT
	//Called each frame by InputMgr: horizontal is the steering input, scaled down by the screen width
	public IEnumerator UserInput (float horizontal, float vertical, bool moveForward) {
		// Input is ignored while disabled, while exiting, while a pivot holds the ball or while a
		// sticky pad holds it, so targetDir stays as it was.
		if(!isEnabled || isExiting || parentTR || currentStickyPad)
			yield break;
		
		// A blocked direction zeroes only that axis, so the other axis and forward input still
		// apply in the same frame.
		if((horizontal < 0 && !allowLeft) || (horizontal > 0 && !allowRight)) horizontal = 0;
		if((vertical > 0 && !allowUp) || (vertical < 0 && !allowDown)) vertical = 0;
		// Backward input also sets moveInput, which pushes along moveDir at moveSpeed just as
		// forward input does.
		moveInput = (moveForward && allowForward) || (vertical < 0 && allowBackward);
		
		//Undo the screen width scaling so that steering speed is the same in every window size
		float steer = horizontal * Screen.width * steerSpeed * Time.deltaTime;
		// The turn is about world up only, so targetDir stays level. Example: full input on an
		// 800-pixel-wide window arrives as 1/800, giving 1 × 150 × 0.02 = 3 degrees in a 0.02 s
		// frame.
		if(steer != 0) targetDir = Quaternion.AngleAxis(steer, Vector3.up) * targetDir;
	}
	
	public IEnumerator FlipAround () {
		// isFlipping blocks a second flip for a quarter second, so two quick presses cannot cancel
		// each other.
		if(isFlipping || !isEnabled || isExiting)
			yield break;
		isFlipping = true;
		Globals.soundMgr.GetPlayerSounds().PlaySound("flip");
		// Both directions flip at once, so the damping in FixedUpdate does not swing the ball
		// round through the sides.
		targetDir = targetDir * -1;
		moveDir = moveDir * -1;
		//Horizontal speed turns around with the ball
		body.velocity = new Vector3(body.velocity.x * -1, body.velocity.y, body.velocity.z * -1);
		yield return new WaitForSeconds(.25f);
		isFlipping = false;
	}
	
	public void FixedUpdate () {
		if(!isEnabled) return;
		
		if(parentTR) { //Held in place while a pivot is set (e.g. while rolling)
			transform.position = parentTR.position;
			// Zeroing the velocity each step keeps gravity from building up while the ball is
			// held.
			body.velocity = Vector3.zero;
			return;
		}
		
		// Example: turnDamping 8 at a 0.02 s step covers 16% of the remaining angle per step.
		moveDir = Vector3.Lerp(moveDir, targetDir, turnDamping * Time.deltaTime).normalized;
		// A lerp between near-opposite vectors passes close to zero, and normalized then gives a
		// zero vector; snapping to targetDir keeps LookRotation from getting a zero direction.
		if(moveDir.sqrMagnitude < .5f) moveDir = targetDir;
		transform.rotation = Quaternion.LookRotation(moveDir);
		
		if(!isExiting && !currentStickyPad) {
			//Forward input keeps the ball rolling at moveSpeed; without it the ball slows down
			Vector3 flat = moveInput ? moveDir * moveSpeed : new Vector3(body.velocity.x, 0, body.velocity.z) * Mathf.Max(0, 1 - 2 * Time.deltaTime);
			// Only horizontal speed is set here; vertical speed is left to gravity and the
			// bounces. Idle slowing keeps 96% per 0.02 s step, and Max(0, …) stops a step longer
			// than half a second from reversing the ball.
			body.velocity = new Vector3(flat.x, body.velocity.y, flat.z);
			if(moveInput) Globals.playerMain.EngineParticlesSpawn(1);
		}
		
		//Fell off the level
		if(restoreTR && transform.position.y < restoreTR.position.y - fallDistance && !isExiting)
			StartCoroutine(DoFallRestore());
	}
	
	//COLLISIONS
	public void OnCollisionEnter (Collision col) {
		if(!isEnabled || isExiting) return;
		
		GameObject go = col.collider.gameObject;
		ContactPoint contact = col.contacts[0];
		// The contact normal must be within 60 degrees of straight up; a pad touched from the side
		// falls through to the wall branch below.
		bool fromAbove = contact.normal.y > .5f;
		
		if((go.tag == "JumpPad" || go.tag == "DblJumpPad") && fromAbove) {
			DoBounce(col, go.tag == "DblJumpPad");
		}
		else if(go.tag == "ExitStage" && fromAbove) {
			// Started by name so that DoEnablePlayer can stop it with StopCoroutine("DoExit").
			StartCoroutine("DoExit");
		}
		else if(go.tag == "Floor" || !fromAbove) { //Hitting the floor or the walls resets the size
			// Touching anything other than a pad from above replaces the last pad's ID, so a
			// bounce on that same pad afterwards counts as a new pad.
			lastCollisionID = go.GetInstanceID();
			if(!fromAbove && go.tag != "Floor" && !parentTR) { //A wall sends the player rolling back
				Globals.playerMain.StartCoroutine(Globals.playerMain.SetRolling(.5f));
				Globals.playerMain.StartCoroutine(Globals.playerMain.SetBounceTextEnabled(StringMgr.Get(Local.bounceRolling), 1));
			}
			// consecutiveJumpPads is 1 at the start size, so this shrinks only after at least one
			// growth step.
			if(consecutiveJumpPads > 1) {
				StartCoroutine(DoResetBuildup());
				StartCoroutine(DoDeflateScale(true));
			}
		}
	}
	
	//Used up: the cube goes once the player has left it, and the level start is the restore point again
	public void OnCollisionExit (Collision col) {
		ChangeGoalTextOnCollision cubeText = (ChangeGoalTextOnCollision)col.collider.GetComponent(typeof(ChangeGoalTextOnCollision));
		// Only a cube that DoFallRestore has marked as spent reacts here; landing on it and
		// leaving again removes it.
		if(!cubeText || cubeText.newGoalText != "restorePointInActive") return;
		Destroy(col.collider.gameObject);
		Globals.guiMgr.StartCoroutine(Globals.guiMgr.SetGui3DSavePadActive(false));
		restoreTR = SceneMgr.gameplaySrc.GetActiveLevelStartTransform();
		StartCoroutine(RestoreGoalText(cubeText.newGoalText, cubeText.momentaryTime)); //The cube's text goes back as it would have
	}
	
	public void OnTriggerEnter (Collider other) {
		// forceFieldHitActive stays set for one second, so overlapping trigger entries in that
		// time push the player back only once.
		if(!isEnabled || forceFieldHitActive) return;
		if(other.GetComponent(typeof(ForceField)))
			StartCoroutine(DoForceFieldHit());
	}
	
	//Bounce on a pad: a pad the player had not just bounced on grows it, or counts a max bounce once fully grown
	public void DoBounce (Collision col, bool isDblJumpPad) {
		GameObject pad = col.collider.gameObject;
		ContactPoint contact = col.contacts[0];
		// This has to run before lastCollisionID is overwritten on the next line.
		bool isNewPad = pad.GetInstanceID() != lastCollisionID;
		lastCollisionID = pad.GetInstanceID();
		SavePad savePad = (SavePad)pad.GetComponent(typeof(SavePad));
		if(savePad && savePad != currentSavePad) { //A save pad creates the safety cube the player falls back to
			currentSavePad = savePad;
			// Only a different save pad refills the uses; bouncing on the same save pad again does
			// not.
			restoreUsesLeft = restoreUses;
			restoreTR = savePad.prefabDummy;
			savePad.StartCoroutine(savePad.SetDoIt(true));
			StartCoroutine(ShowGoalText("restorePointActive", 5));
		}
		
		// Height grows with the size, so a fully grown ball bounces higher.
		float height = bounceHeight * transform.localScale.x * (isDblJumpPad ? dblBounceMultiplier : 1);
		// The launch speed for height h is sqrt(2·h·g). Example: bounceHeight 2 at scale 1.5 on a
		// double pad (×2) gives h = 6, and with gravity at -9.81 the speed is sqrt(117.72) ≈
		// 10.85.
		body.velocity = new Vector3(body.velocity.x, Mathf.Sqrt(2 * height * Physics.gravity.y * -1), body.velocity.z);
		Globals.scoreMgr.SetBounceCountSession(1);
		
		string bounceText;
		AudioSource snd;
		if(!isNewPad) { //Same pad again: a small bounce
			// Random.Range on ints excludes its upper bound. This picks one of four entries from
			// bounce0a and one of initBounce0 to initBounce2, so those entries must stay
			// consecutive.
			bounceText = StringMgr.Get((Local)((int)Local.bounce0a + Random.Range(0, 4)));
			snd = Globals.soundMgr.GetPlayerSounds().PlaySound("initBounce" + Random.Range(0, 3));
		}
		else if(!maxScaleActive) { //Growing
			consecutiveJumpPads++;
			// The increment comes first, so the first new pad gives step 1. Example: the fourth
			// new pad in a row makes consecutiveJumpPads 5 and step 4, for a scale of 1 + 4 × 0.25
			// = 2. With maxBuildup 4 the ball is then fully grown.
			int step = GetBuildup();
			// Needs a Local entry after bounce0d for every step up to maxBuildup, and matching
			// sounds from bounce1 up.
			bounceText = StringMgr.Get((Local)((int)Local.bounce0d + step));
			snd = Globals.soundMgr.GetPlayerSounds().PlaySound("bounce" + step);
			Globals.playerMain.GrowthParticlesSpawn(10 * step);
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(transform, transform.localScale, Vector3.one * (startScale + step * scaleStep), .25f));
			if(step >= maxBuildup) SetMaxScaleActive(true);
		}
		else { //Fully grown: a max bounce
			consecutiveJumpPads++;
			// Counted before DoMaxBounce, so the run reported to the score includes this bounce.
			consecutiveMaxBounces++;
			DoMaxBounce(pad);
			bounceText = StringMgr.Get(Local.bounce4);
			snd = Globals.soundMgr.GetPlayerSounds().PlaySound("bounce5");
		}
		// A double pad replaces the text chosen above; its sound plays on top of the one already
		// started.
		if(isDblJumpPad) {
			bounceText = StringMgr.Get(Local.bounceFast);
			Globals.soundMgr.GetPlayerSounds().PlaySound("fastJump");
		}
		// Example: at step 4 the pitch is 1.4. A same-pad bounce uses the current step as well.
		if(snd && doPitchChange) snd.pitch = 1 + GetBuildup() * .1f;
		
		Globals.playerMain.StartCoroutine(Globals.playerMain.SetBounceFXEnabled(pad.transform, moveDir, contact.point, transform.rotation, contact.normal, transform.localScale.x, .5f));
		Globals.playerMain.StartCoroutine(Globals.playerMain.SetBounceTextEnabled(bounceText, 1));
	}
	
	//Counts a max bounce: 2 for a red pad not yet counted in this level, 1 for a pad already counted (turned green)
	public void DoMaxBounce (GameObject pad) {
		// A pad without a renderer always counts 2.
		int amount = 2;
		if(pad.renderer) {
			// Reading material gives this pad its own material copy, so only this pad turns green.
			// The exact colour match is what marks the pad as counted.
			if(pad.renderer.material.color == Color.green) amount = 1;
			else pad.renderer.material.color = Color.green;
		}
		// Read before the counts change, so that a rise in the multiplier can be detected below.
		float prevMultiplier = Globals.scoreMgr.GetConsecutiveMultiplier();
		Globals.scoreMgr.SetMaxBounceCountSession(amount);
		Globals.scoreMgr.SetConsecutiveMaxBounceCountSession(consecutiveMaxBounces);
		if(SceneMgr.gameplaySrc.GetIsBonusScoring()) {
			Globals.scoreMgr.SetBonusBounceCountSession(amount);
			Globals.soundMgr.GetPlayerSounds().PlaySound("bonus");
		}
		SceneMgr.gameplaySrc.DecrementActiveExitCondition();
		Globals.playerMain.GlobParticlesSpawn(20);
		Globals.guiMgr.StartCoroutine(Globals.guiMgr.SetGui3DBouncyCountSession((int)Globals.scoreMgr.GetMaxBounceCountSession()));
		if(Globals.scoreMgr.GetConsecutiveMultiplier() > prevMultiplier) {
			Globals.soundMgr.GetPlayerSounds().PlaySound("multiplier");
			Globals.playerMain.StartCoroutine(Globals.playerMain.SetBounceTextEnabled(StringMgr.Get(Local.multiplier), 1.5f));
		}
	}
	
	public void SetMaxScaleActive (bool state) {
		// Repeated calls with the same state would restart the loop and the effects, so they
		// return here.
		if(maxScaleActive == state) return;
		maxScaleActive = state;
		if(state) {
			Globals.soundMgr.GetPlayerSounds().PlaySound("maxScale");
			Globals.soundMgr.GetPlayerSounds().StartCoroutine(Globals.soundMgr.GetPlayerSounds().LoopClip("fullSize", true));
			Globals.playerMain.SetFXTrailEnabled(true);
			Globals.playerMain.SetFXTrailTime(20);
			Globals.playerMain.StartCoroutine(Globals.playerMain.SetPlayerSphereEnabled(true, false));
			Globals.guiMgr.StartCoroutine(Globals.guiMgr.DoGUI3DPlayerShellAlphaScale(1));
			Globals.guiMgr.StartCoroutine(Globals.guiMgr.DoGUI3DPlayerShellAlphaPingPong(.25f, .75f, .5f));
		}
		else {
			Globals.soundMgr.GetPlayerSounds().StartCoroutine(Globals.soundMgr.GetPlayerSounds().LoopClip("fullSize", false));
			Globals.playerMain.StartCoroutine(Globals.playerMain.DoFXTrailClear(.5f));
			Globals.playerMain.StartCoroutine(Globals.playerMain.SetPlayerSphereEnabled(false, false));
		}
	}
	
	public int GetBuildup () {
		// consecutiveJumpPads starts at 1, so the step is 0 at the start size and never goes above
		// maxBuildup while max bounces keep incrementing the count.
		return Mathf.Min(consecutiveJumpPads - 1, maxBuildup);
	}
	
	//Shrinking back to the start size, with its effects when state is true
	public IEnumerator DoDeflateScale (bool state) {
		if(state) {
			Globals.soundMgr.GetPlayerSounds().PlaySound("deflate");
			Globals.playerMain.DoDeflateParticleSize(transform.localScale.x, startScale);
			Globals.playerMain.StartCoroutine(Globals.playerMain.SetBounceTextEnabled(StringMgr.Get(Local.bounceDeflate), 1));
		}
		// Yields until the shrink ends, so a caller waiting on this sees the start size
		// afterwards.
		yield return Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(transform, transform.localScale, Vector3.one * startScale, .25f));
	}
	
	//The growth steps and the run of max bounces start again
	public IEnumerator DoResetBuildup () {
		// With no yield before its last line, this runs to the end as soon as it is started.
		consecutiveJumpPads = 1;
		consecutiveMaxBounces = 0;
		SetMaxScaleActive(false);
		yield break;
	}
	
	//A force field over a locked exit sends the player back
	public IEnumerator DoForceFieldHit () {
		forceFieldHitActive = true;
		Globals.soundMgr.GetPlayerSounds().PlaySound("stuck");
		targetDir = targetDir * -1;
		moveDir = moveDir * -1;
		// Uses bounceHeight without the size factor, so the push back is the same at every size.
		// The horizontal speed is the full moveSpeed along the reversed direction.
		body.velocity = new Vector3(moveDir.x * moveSpeed, Mathf.Sqrt(2 * bounceHeight * Physics.gravity.y * -1), moveDir.z * moveSpeed);
		yield return new WaitForSeconds(1);
		forceFieldHitActive = false;
	}
	
	//Falling off the level: back to the safety cube while it lasts, else to the start of the level
	public IEnumerator DoFallRestore () {
		// Clearing isEnabled stops FixedUpdate from starting another restore and blocks input and
		// collisions until the end.
		isEnabled = false;
		Globals.soundMgr.GetPlayerSounds().PlaySound("falling");
		Globals.playerMain.StartCoroutine(Globals.playerMain.SetBounceTextEnabled(StringMgr.Get(Local.falling), 1));
		StartCoroutine(DoResetBuildup());
		// Waits for the shrink, so the size is back before the player is placed.
		yield return StartCoroutine(DoDeflateScale(false));
		Globals.gameUtils.MatchTransform(transform, restoreTR);
		// Example with restoreUses 3: the first fall leaves 2 uses and shows restorePointUsed0,
		// the second leaves 1, and the third leaves 0 and marks the cube for removal by
		// OnCollisionExit.
		if(currentSavePad && restoreUsesLeft > 0) {
			restoreUsesLeft--;
			transform.position = transform.position + Vector3.up * 2.5f; //Rests on the cube's top
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ReduceBrightness(Globals.guiMgr.GetGui3DSavePadCore().renderer, .25f, .5f));
			//The cube shows this use when the player lands on it
			ChangeGoalTextOnCollision cubeText = (ChangeGoalTextOnCollision)currentSavePad.transform.Find(currentSavePad.prefab.name + "(Clone)").GetComponent(typeof(ChangeGoalTextOnCollision));
			if(restoreUsesLeft == 2) cubeText.UpdateNewGoalText("restorePointUsed0");
			else if(restoreUsesLeft == 1) cubeText.UpdateNewGoalText("restorePointUsed1");
			else cubeText.UpdateNewGoalText("restorePointInActive");
		}
		// The ball faces the restore point's forward and starts still, so it does not keep the
		// speed it fell with.
		moveDir = targetDir = restoreTR.forward;
		body.velocity = Vector3.zero;
		Globals.soundMgr.GetPlayerSounds().PlaySound("fallDown");
		isEnabled = true;
	}
	
	//Shows a text in place of the level's goal for a while
	public IEnumerator ShowGoalText (string goalTextKey, float duration) {
		GUIMgr.guiGameplaySrc.SetGuiGoalNewText(goalTextKey);
		yield return StartCoroutine(RestoreGoalText(goalTextKey, duration));
	}
	
	//The level's goal comes back after a while, unless another text has taken the place of this one
	public IEnumerator RestoreGoalText (string goalTextKey, float duration) {
		yield return new WaitForSeconds(duration);
		// Compared by key, so a text shown later is not replaced when this one's time runs out.
		if(GUIMgr.guiGameplaySrc.GetGuiGoalTextRef() == goalTextKey)
			GUIMgr.guiGameplaySrc.SetGuiGoalNewText(SceneMgr.gameplaySrc.GetActiveLevelInfo().GetGoalText());
	}
	
	//End of the level: scoring, the level success screen, then the next level
	public IEnumerator DoExit () {
		// Guards against the exit stage being touched again while this sequence runs.
		if(isExiting) yield break;
		isExiting = true;
		moveInput = false;
		body.velocity = Vector3.zero;
		SetGameplayInputState(0);
		Globals.soundMgr.GetPlayerSounds().PlaySound("exitLevel2");
		Globals.playerMain.EndOfLevelParticlesSpawn(50);
		Globals.playerMain.StartCoroutine(Globals.playerMain.SetBounceTextEnabled(StringMgr.Get(Local.leaving), 1));
		yield return new WaitForSeconds(.5f); //Lets the exit stage report the next level
		yield return Globals.scoreMgr.StartCoroutine(Globals.scoreMgr.DoEndOfLevelScoring());
		Globals.guiMgr.SetGuiState((int)GuiStates.LevelSuccessGUI);
		yield return new WaitForSeconds(levelSuccessTime);
		SceneMgr.gameplaySrc.DoNextLevel();
	}
	
	public IEnumerator DoEnablePlayer (bool state, bool doFade) {
		// StopCoroutine by name only stops coroutines that were started by that name, which is how
		// OnCollisionEnter starts DoExit.
		StopCoroutine("DoExit");
		isExiting = false;
		moveInput = false;
		isEnabled = state;
		body.velocity = Vector3.zero;
		// Kinematic while disabled, so gravity and collisions do not move the ball.
		body.isKinematic = !state;
		if(state) {
			// targetDir takes the current moveDir, so the ball does not turn when play starts.
			targetDir = moveDir;
			restoreTR = SceneMgr.gameplaySrc.GetActiveLevelStartTransform();
			currentSavePad = null;
			// Zero matches no pad, so the first pad of the level counts as new.
			lastCollisionID = 0;
			transform.localScale = Vector3.one * startScale;
			Globals.scoreMgr.ResetMaxBounceCountSession(); //A level's play starts its counts from zero
			Globals.scoreMgr.ResetBonusBounceCountSession();
			Globals.guiMgr.StartCoroutine(Globals.guiMgr.SetGui3DPlayerActive(true));
			Globals.guiMgr.StartCoroutine(Globals.guiMgr.SetGui3DBouncyRootActive(true));
			Globals.guiMgr.StartCoroutine(Globals.guiMgr.SetGui3DBouncyCountSession(0));
			Globals.soundMgr.GetPlayerSounds().StartCoroutine(Globals.soundMgr.GetPlayerSounds().LoopClip("exhaust", true));
		}
		else {
			SetGameplayInputState(0);
			Globals.soundMgr.GetPlayerSounds().StartCoroutine(Globals.soundMgr.GetPlayerSounds().LoopClip("exhaust", false));
			if(doFade) Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(transform, transform.localScale, Vector3.zero, .5f));
		}
		// Runs in both cases, so a level starts at step 0 without the max scale effects.
		yield return StartCoroutine(DoResetBuildup());
	}
	
	//Sticky pads hold the player for a while, then let it go with a bounce
	public IEnumerator SetCurrentStickyPad (StickyPad stickyPad) {
		// While this is set, input and the forward push in FixedUpdate are skipped, which leaves
		// the pad's joint to hold the ball.
		currentStickyPad = stickyPad;
		moveInput = false;
		Globals.soundMgr.GetPlayerSounds().PlaySound("stuck");
		Globals.playerMain.StartCoroutine(Globals.playerMain.SetBounceTextEnabled(StringMgr.Get(Local.bounceSticky), 1));
		stickyPad.StartCoroutine(stickyPad.MoveToCenter());
		stickyPad.StartCoroutine(stickyPad.DoPingPong());
		yield return new WaitForSeconds(stickyTime);
		stickyPad.StartCoroutine(stickyPad.DestroyFixedJoint(0));
		// Waits one frame so the joint is gone before the release velocity is set.
		yield return null;
		Globals.soundMgr.GetPlayerSounds().PlaySound("stuckReverse");
		// The release height scales with the size, as pad bounces do.
		body.velocity = new Vector3(moveDir.x * moveSpeed, Mathf.Sqrt(2 * bounceHeight * transform.localScale.x * Physics.gravity.y * -1), moveDir.z * moveSpeed);
		currentStickyPad = null;
	}
	
	public void SetGameplayInputState (int newState) {
		Globals.inputMgr.SetInputGameplayState(newState);
	}
	
	public void SetInputLimits (bool forward, bool backward, bool left, bool right, bool up, bool down) {
		allowForward = forward;
		allowBackward = backward;
		allowLeft = left;
		allowRight = right;
		allowUp = up;
		allowDown = down;
	}
	
	public void SetMoveDir (Vector3 newMoveDir) { moveDir = newMoveDir; }
	public Vector3 GetMoveDir () { return moveDir; }
	public void SetTargetDir (Vector3 newTargetDir) { targetDir = newTargetDir; }
	public Vector3 GetTargetDir () { return targetDir; }
	public void SetParent (Transform newParent) { parentTR = newParent; }
	/// <summary>
	/// Expects at least 1, since GetBuildup takes one off.
	/// </summary>
	public void SetConsecutiveJumpPads (int newValue) { consecutiveJumpPads = newValue; }
	public void SetDoPitchChange (bool state) { doPitchChange = state; }
	public bool GetMaxScaleActive () { return maxScaleActive; }
	public bool GetForceFieldHitActive () { return forceFieldHitActive; }
	public bool GetIsExiting () { return isExiting; }
	public int GetLastCollisionID () { return lastCollisionID; }
}
