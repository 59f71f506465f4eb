using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable] 
public class PlayerMain : MonoBehaviour {
	//Public Variables
	public GameObject playerMesh;
	public Transform playerProxy; //Empty game object that the player mesh gets parented to when stretching the player that acts as the transformation pivot
	public PlayerSounds playerSounds;
	public ParticleEmitter particlesEngine;
	public ParticleEmitter particlesGrowth; //Level scaling up Particles when touching the level
	public ParticleEmitter particlesRays;
	public ParticleEmitter particlesGlobs;
	public ParticleEmitter[] particlesDeflate;
	public ParticleEmitter particlesLevelComplete;
	public Transform fxBounceTR;
	public Material fxBounceMat;
	public Texture2D fxBounceTexture;
	public Texture2D fxBounceTextureCompanion; //The special circle when the Companion Cube is enabled
	public GameObject companionCube;
	public Transform fxBounceTextTR;
	public ParticleEmitter fxTrailParticles;
	public Texture2D fxTrailTexture;
	public Texture2D fxTrailTextureCompanion; //The special trail particles when the Companion Cube is enabled
	//Private Variables
	private float newTrailTime;
	private bool isFadeFXTrail;
	public bool doBounceText;
	public bool doBounceFX;	
	private MeshRenderer fxBounceMR;
	private float fxBounceStartAlpha;
	private Transform particlesDeflateTransform;
	private bool rolling;
	private MeshRenderer companionCubeMR;
	private Color currentPlayerColor;
	//Powerup: Speed FX
	private bool playerSphereEnabled;
	private Array penetratingObjects;
	private bool isPenetrating;
	private float penetrateTimeCutoff;
	private float penetrateTime;
	
	public PlayerMain () {
		//Setup run-once properties; the ones that needs the initialized object to be intialized first.
		doBounceText = true;
		doBounceFX = true;
		rolling = false;
		playerSphereEnabled = false;
		penetratingObjects = new Array();
		isPenetrating = false;
		// Seconds the sphere must stay empty after the last detection before the close-up ends.
		penetrateTimeCutoff = .75f;
		penetrateTime = 0;
	}
	
	public void Start () {
		//Cache property values so they don't have to be recalculated each frame
		fxBounceMR = (MeshRenderer)fxBounceTR.GetComponent(typeof(MeshRenderer));
		fxBounceStartAlpha = fxBounceTR.renderer.sharedMaterial.color.a;
		
		// All deflate emitters are assumed to share this parent, which DeflateParticlesSpawn moves
		// to the player.
		particlesDeflateTransform = particlesDeflate[0].transform.parent;
		
		if(!playerMesh) Debug.Log("Specify an object for playerMesh in PlayerMain");
		if(!playerProxy) Debug.Log("Specify an transform for playerProxy in PlayerMain");
	}
	
	//Get player preferences for companion cube
	public void OnEnable () {
		companionCubeMR = (MeshRenderer)companionCube.GetComponent(typeof(MeshRenderer));
		
		// Only 0 and 1 change the skin; any other value leaves the current state.
		int companionPref = Globals.instance.GetCurrentEnableCompanionPref();
		
		if(companionPref == 0)
			SetCompanionCube(false);
		else if (companionPref == 1)
			SetCompanionCube(true);
		else
			{}
	}
	
	public void Update () {		
		//Make the trail particles interpolate towards a new emitter time value to achieve a smooth FX transtion
		if(fxTrailParticles.emit) {
			// Lerp with deltaTime as t moves a fraction of the remaining gap each frame, e.g. 10
			// toward 20 at 0.02 s per frame gives 10.2, so the value approaches the target without
			// jumping.
			float newEnergy = Mathf.Lerp(fxTrailParticles.minEnergy, newTrailTime, Time.deltaTime);
			fxTrailParticles.minEnergy = newEnergy;
			fxTrailParticles.maxEnergy = newEnergy;
		}
		
		//Check for penetration into other objects with player sphere enabled
		if(playerSphereEnabled) {
			//Checks for nearby objects within the player sphere radius
			penetratingObjects = new Array(Physics.OverlapSphere(transform.position, 3, 1 << 11)); //Penetratable layer (layer 11, as a mask)
			
			// A new start time is taken each frame an overlap is found only while no close-up is
			// running, so the exit check below measures the cutoff from the last frame something
			// was found before triggering.
			if( (penetratingObjects.length > 0) && (!isPenetrating) ) {//Update the penetration time starting point each frame a new penetrating object is found, unless penetration has alread been triggered.
				penetrateTime = Time.time;
				
				for(int i = 0; i < penetratingObjects.length && !isPenetrating; i++) { //Loop trough the array of gameobjects in the penetrating sphere point until one triggers the close-up
					Collider penetratingObject = (Collider)penetratingObjects[i];
					float sqrDist = (penetratingObject.transform.position - transform.position).sqrMagnitude;
					// Compared against squared distance to skip a square root: 4 units becomes 16.
					float enlargementPadDistMax = 4;
					if(penetratingObject.tag == "DblJumpPad" 
						|| (penetratingObject.tag == "JumpPad" && penetratingObject.name != "ColliderPlane" //Ignore the collider plane of the enlargement jump pads
						&& sqrDist < (enlargementPadDistMax * enlargementPadDistMax)) ) { //Only trigger the close-up for an enlargement pad when the player is close to its middle
						// A pad whose instance ID matches the last collision gets the delayed
						// close-up; any other pad starts the slow motion at once.
						if(penetratingObject.gameObject.GetInstanceID() != Globals.playerMove.GetLastCollisionID())
							StartCoroutine(DoPreBonusCloseUp(false));
						else
							StartCoroutine(DoPreBonusCloseUp(true));
					}
				}
            }
            else if( (isPenetrating) && 
            	(penetratingObjects.length <= 0) && //Using time, object, and Player coroutine check in case player overlaps with object layer because there was a momentary collision
		            (Time.time > (penetrateTime + penetrateTimeCutoff))
		          ) {
            	StartCoroutine(SetPlayerSphereEnabled(false, true));
            }
		}
	}
	
	public void LateUpdate () {
		//Keeps the trail particles from not using material until it fades away completely by using CPU to control material alpha via scaling
		if(isFadeFXTrail)
			FadeOutFXTrailParticles();
	}
	
	//PARTICLE SYSTEM
	public void EngineParticlesSpawn (float amount) {
		if( amount > 0 ) 
			particlesEngine.Emit((int)amount);
	}
	
	public void GrowthParticlesSpawn (float amount){
		//emit a single shot of particles
		if( amount > 0 ) //only emit if there are particles to spawn
			particlesGrowth.Emit((int)amount);
	}
	
	public void RayParticlesSpawn (float amount){
		//emit a single shot of particles
		if( amount > 0 ) //only emit if there are particles to spawn
			particlesRays.Emit((int)amount);
	}

	public void GlobParticlesSpawn (float amount){
		//emit a single shot of particles
		if( amount > 0 ) //only emit if there are particles to spawn
			particlesGlobs.Emit((int)amount);
	}
	
	//Can be deflate pad or player death
	public void DeflateParticlesSpawn (float amount, int ellipsoidSize){
		particlesDeflateTransform.position = Globals.playerTr.position;
		
		//emit a single shot of particles
		if( amount > 0 ) //only emit if there are particles to spawn
			particlesDeflate[ellipsoidSize].Emit((int)amount);
	}
	
	public void EndOfLevelParticlesSpawn (float amount){
		//emit a single shot of particles
		if( amount > 0 ) //only emit if there are particles to spawn
			particlesLevelComplete.Emit((int)amount);
	}
	
	
	//Enable or disable emitter
	public void GrowthParticlesEmit ( bool state ){
		// Writes only on change, so repeated calls leave the emitter untouched.
		if(particlesGrowth.emit != state)
			particlesGrowth.emit = state;
	}
	
	public void RayParticlesEmit ( bool state ){
		if(particlesRays.emit != state)
			particlesRays.emit = state;
	}

	public void GlobParticlesEmit ( bool state ){
		if(particlesGlobs.emit != state)
			particlesGlobs.emit = state;
	}
	
	//Can be a deflate pad or player death
	public void DeflateParticlesEmit ( bool state, int ellipsoidSize ){
		if(particlesDeflate[ellipsoidSize].emit != state)
			particlesDeflate[ellipsoidSize].emit = state;
	}
	
	public void EndOfLevelParticlesEmit ( bool state ){
		if(particlesLevelComplete.emit != state)
			particlesLevelComplete.emit = state;
	}
	
	//This is the same as the other "enabble" functions, but has a time reset and a spool-up for a smooth transition
	public void SetFXTrailEnabled ( bool state ){
		// Turning on leaves the current lifetime target; turning off first sets the target to its
		// minimum.
		if( fxTrailParticles.emit == state ) {}
		else if( state == true ){
			fxTrailParticles.emit = state;
		}
		else if( state == false ) {
			//Create a slow-down effect when smoothly fading away the trail particles
			SetFXTrailTime(.0f);
			
			fxTrailParticles.emit = state;
		}
	}
	
	//Begin the interpoloation to a new time
	public void SetFXTrailTime (float newTime) {
		// Any request, including the 0 from SetFXTrailEnabled, lands in 10 to 20, so disabling
		// sets the target to 10.
		newTrailTime = Mathf.Clamp(newTime, 10, 20);
	}
	
	/// <summary>
	/// While this waits, LateUpdate shrinks and lowers the trail particles every frame; afterwards
	/// the remainder is cleared at once and emission turned off.
	/// </summary>
	public IEnumerator DoFXTrailClear ( float duration ) {
		isFadeFXTrail = true;
		yield return new WaitForSeconds(duration);
		
		isFadeFXTrail = false;
		fxTrailParticles.ClearParticles();
		SetFXTrailEnabled(false);
		yield break;
	}
	
	public void FadeOutFXTrailParticles () {
		Particle[] parts = fxTrailParticles.particles;
		
		for(int i = 0; i < parts.Length; i++) { //loop trough the trail particles
			//move down particle to make the trail immediately appear about to fade away
			float yTrailDist = .2f;
			// Applied every frame during the fade, so particles keep sinking by 0.2 units per
			// frame, not 0.2 in total.
			parts[i].position = parts[i].position - new Vector3(0, yTrailDist, 0);
			
			//CPU based FX effect transition to fade away particles on trail because material has to handle scale when shader set to _TintColor
			parts[i].size = Mathf.Lerp(parts[i].size, 0, Time.deltaTime * 4.5f); //Apply scaling
		}
		
		//Apply values to particles
		fxTrailParticles.particles = parts;
	}
	
	public bool GetFXTrailEnabled () {
		return fxTrailParticles.emit;
	}
	
	public void SetFXTrailShader ( string shaderString ) {
		fxTrailParticles.renderer.material.shader = Shader.Find(shaderString);
	}
	
	//Bounce FX object is parented to the level object our player bounces on
	public IEnumerator SetBounceFXEnabled ( Transform colTR, Vector3 moveDir, Vector3 contactPoint, Quaternion contactRotation, Vector3 contactNormal, float scaleMultiplier, float duration ) {
		if(doBounceFX) {
			// Lifted 0.1 units off the contact point and turned to face the player's forward with
			// the contact normal as up.
			MeshRenderer newBounceFXMR = (MeshRenderer)Object.Instantiate(fxBounceMR, new Vector3(contactPoint.x, contactPoint.y + .1f, contactPoint.z), Quaternion.LookRotation(Globals.playerTr.forward, contactNormal));
			Material newBounceFXMat = newBounceFXMR.material;
			Vector3 scaleOrig = newBounceFXMR.transform.localScale * scaleMultiplier;
			
			// Rings on jump pads follow the pad; all others go under the shared clone parent.
			if(colTR.gameObject.tag == "JumpPad")
				newBounceFXMR.transform.parent = colTR;
			else
				newBounceFXMR.transform.parent = Globals.cloneParentTR;
			
			//Enable the FX 
			if(!newBounceFXMR.enabled) 
				newBounceFXMR.enabled = true;
			
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(newBounceFXMR.transform, scaleOrig, scaleOrig * 2, duration));
			
			// The companion texture is detected by comparing the template's main texture, so
			// SetCompanionCube must have run for this branch to be taken.
			if(fxBounceTR.renderer.material.mainTexture == fxBounceTextureCompanion) {
				Globals.gameUtils.StartCoroutine(Globals.gameUtils.FadePoly(newBounceFXMR.gameObject, .5f, .25f, duration));
				
				// The companion ring holds at a quarter alpha for four durations before fading, so
				// its total life is five durations.
				yield return new WaitForSeconds(duration * 4); //Make the bounce FX appear longer onscreen to for the companion cube FX
				Globals.gameUtils.StartCoroutine(Globals.gameUtils.FadePoly(newBounceFXMR.gameObject, .25f, 0, duration));
			}
			else {
				Globals.gameUtils.StartCoroutine(Globals.gameUtils.FadePoly(newBounceFXMR.gameObject, .5f, 0, duration));
			}
			//Remove the Material we created
			if(newBounceFXMR) {
				// Destroy with delay counts from here, so in the companion branch removal happens
				// one duration after the wait, matching the final fade.
				Object.Destroy(newBounceFXMR.gameObject, duration);
				Object.Destroy(newBounceFXMat, duration);
			}
		}
	}
	
	//Default is a yellowish value
	public void SetBounceFXColor ( Color newColor ){
		fxBounceTR.renderer.sharedMaterial.color = newColor;
		
		//Saving this for later if an effect make the bounce fx partilce fade away
		float origAlpha = fxBounceStartAlpha;
		Color bounceColor = fxBounceTR.renderer.sharedMaterial.color;
		// The new color's alpha is replaced by the alpha read in Start, so callers cannot change
		// the ring's transparency.
		bounceColor.a = origAlpha;
		fxBounceTR.renderer.sharedMaterial.color = bounceColor;
		
		//Also Save the Player color for tinting the powerups
		SetPlayerColor(newColor);
	}
	
	public void SetPlayerColor ( Color newColor ){
		currentPlayerColor = newColor;
	}
	
	public Color GetPlayerColor () {
		return currentPlayerColor;
	}
	
	//Default is a whitish value
	public void SetBounceTextColor ( Color newColor ){
		fxBounceTextTR.renderer.sharedMaterial.color = newColor;
	}
	
	//Display in the Pre-Bonus Level Scene
	public IEnumerator SetBounceTextEnabled ( string bouncTextStr, float duration ) {
		Transform newTextTR = null;
		Material newTextMat = null;
		
		if(doBounceText){
			//Object.Instantiate automatically places this on the scene, rather than some other scene, because the object we will spawn from is in the scene we want it in
			newTextTR = (Transform)Object.Instantiate(fxBounceTextTR.parent, fxBounceTextTR.parent.position, fxBounceTextTR.parent.rotation);
			MeshRenderer newTextMR = (MeshRenderer)newTextTR.GetComponentInChildren(typeof(MeshRenderer));
			//Have to create material duplicate so that original in the TextBounce prefab isn't altered to the new color
			newTextMat = newTextMR.material;
			TextMesh textMesh = (TextMesh)newTextTR.GetComponentInChildren(typeof(TextMesh));
			textMesh.text = bouncTextStr;
			
			//Scale bounce text down for close-ups
			Vector3 origScale = newTextTR.localScale;
			
			// Caps the start size at 1.5 on all axes when x exceeds 1.5; the text then grows to
			// twice that.
			if(origScale.x > 1.5f)
				origScale = new Vector3 ( 1.5f, 1.5f, 1.5f );
			
			//Set the parent of the scene text to the loaded prebonus scene
			newTextTR.parent = fxBounceTextTR.parent.parent.parent;
			
			//Enable the FX 
			if(!newTextMR.enabled) newTextMR.enabled = true;
			
			//Move new text up until it fades
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.MoveLerpLocal(newTextTR, fxBounceTextTR.parent.localPosition, fxBounceTextTR.parent.localPosition + new Vector3(0, 1.75f, 0), duration));
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(newTextTR, origScale, origScale * 2, duration));
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.FadePoly(newTextMR.gameObject, 1, 0, duration));
		}
		
		//Remove the Material we created
		if(newTextTR) {
			Object.Destroy(newTextTR.gameObject, duration + .1f);
			yield return new WaitForSeconds(duration + .1f);
			Object.Destroy(newTextMat);
		}
	}
	
	public GameObject GetPlayerMesh () {
		return playerMesh;
	}
	
	public PlayerSounds GetPlayerSounds () {
		return playerSounds;
	}
	
	//Temporarily scales playera and camera back for rolling effect
	public IEnumerator SetRolling ( float duration ) {
		GUIMgr.guiGameplaySrc.SetGuiVisible(false); //Gui must have camera on to scale properly
		
		Vector3 origTargetDir = Globals.playerMove.GetTargetDir();
		Vector3 origMoveDir = Globals.playerMove.GetMoveDir();
		// Both directions are reversed for the roll and not restored afterwards.
		origTargetDir = Vector3.Scale(origTargetDir, new Vector3(-1, -1, -1));
		Globals.playerMove.SetTargetDir(origTargetDir);
		origMoveDir = Vector3.Scale(origMoveDir, new Vector3(-1, -1, -1));
		Globals.playerMove.SetMoveDir(origMoveDir);
		
		Transform origParent = this.transform.parent;		
		
		Transform newTransform = new GameObject("PlayerTempParent").transform;
		newTransform.position = Globals.playerTr.position;
		newTransform.rotation = Globals.playerTr.rotation;
				
		// The proxy is moved under a temporary pivot at the player's pose for the duration;
		// afterwards it is put back under the player with an identity local transform.
		Globals.playerMove.SetParent(playerProxy);
		playerProxy.parent = newTransform;
		
		yield return new WaitForSeconds(duration);
		
		Globals.playerMove.SetParent(null);
		playerProxy.parent = Globals.playerTr;
		
		playerProxy.localPosition = Vector3.zero;
		playerProxy.localRotation = Quaternion.identity;
		playerProxy.localScale = Vector3.one;
		
		// The temporary pivot is destroyed only after the proxy has been reparented away from it.
		this.transform.parent = origParent;
		Destroy(newTransform.gameObject);
		
		GUIMgr.guiGameplaySrc.SetGuiVisible(true);
		yield break;
	}
	
	public void DoDeflateParticleSize ( float scaleMultiplier, float startScale ) {
		// Thresholds are checked from largest down; the value picks both the count and the
		// particlesDeflate index, so that array needs at least three entries. Below startScale
		// nothing spawns.
		if(scaleMultiplier >= 1.5f)
			DeflateParticlesSpawn(10 , 2);
		else if(scaleMultiplier >= 1)
			DeflateParticlesSpawn(5 , 1);
		else if(scaleMultiplier >= startScale)
			DeflateParticlesSpawn(3 , 0);
	}
	
	//Returns whether the companion cube mesh renderer is enabled
	public bool GetCompanionCubeMRStatus () {
		return companionCubeMR.enabled;
	}
	
	//Returns whether companion cube is enabled or not
	public bool SetCompanionCube ( bool state ) {
		// Reassigning the shared material first means the texture changes below land on a fresh
		// instance of fxBounceMat.
		fxBounceTR.renderer.material = fxBounceMat;
		
		if(state == true) {
			fxBounceTR.renderer.material.mainTexture = fxBounceTextureCompanion;
			fxTrailParticles.renderer.material.mainTexture = fxTrailTextureCompanion;
		}
		else {
			fxBounceTR.renderer.material.mainTexture = fxBounceTexture;
			fxTrailParticles.renderer.material.mainTexture = fxTrailTexture;
		}
		
		if(companionCubeMR.enabled != state)
			companionCubeMR.enabled = state;
			
		return companionCubeMR.enabled;
	}
	
	//When the player's size is affected, enable an overlay sphere to detect objects in proximity.
	public IEnumerator SetPlayerSphereEnabled( bool state, bool playAudio ) {
		// Repeated calls with the same state do nothing; only a change to false runs the
		// slow-motion teardown, and enabling only sets the flag.
		if(playerSphereEnabled != state) {
			playerSphereEnabled = state;
			
			if(!playerSphereEnabled) {
				//Disable
				Globals.gameTimeMgr.DoSlowTime(false);
            	// The slowMoEnd sound plays only when the player is not exiting and playAudio is
            	// true.
            	if ((!Globals.playerMove.GetIsExiting()) && (playAudio == true)) //Detect for loading screen & don't play for game completion
					Globals.soundMgr.GetPlayerSounds().PlaySound("slowMoEnd");
				
				// Reverses the 60 to 45 field-of-view zoom from DoPreBonusCloseUp.
				Globals.camMgr.StartCoroutine(Globals.camMgr.LerpCamFOVRealDelta(Globals.mainCam, 45, 60, .25f));
				Globals.soundMgr.GetPlayerSounds().DoDimFullSizeClipVol(false);
				// isPenetrating stays true for one second after the sphere turns off, so Update
				// cannot start another close-up during the camera and sound return.
				yield return new WaitForSeconds(1);
				isPenetrating = false;
			}
		}
	}
	
	public bool GetPlayerSphereEnabled () {
		return playerSphereEnabled;
	}
	
	//Leave the level & forward trigger the bonus level scene after the player makes contact with a jump pad, and it approaches the closeup distance
	public IEnumerator DoPreBonusCloseUp (bool doYield) {
		bool doYieldFirst = doYield;
		if(doYieldFirst == true) {
			// Set before the wait so Update does not start more close-ups during the delay.
			isPenetrating = true;
			yield return new WaitForSeconds(.15f);
			
			Globals.gameTimeMgr.DoSlowTime(true);
			Globals.soundMgr.GetPlayerSounds().DoDimFullSizeClipVol(true);
			Globals.soundMgr.GetPlayerSounds().PlaySound("slowMoStart");
			Globals.camMgr.StartCoroutine(Globals.camMgr.LerpCamFOVRealDelta(Globals.mainCam, 60, 45, .15f));
		}
		else {
			if(!doYieldFirst) {
				isPenetrating = true;
				Globals.gameTimeMgr.DoSlowTime(true);
				Globals.soundMgr.GetPlayerSounds().DoDimFullSizeClipVol(true);
				Globals.soundMgr.GetPlayerSounds().PlaySound("slowMoStart");
				Globals.camMgr.StartCoroutine(Globals.camMgr.LerpCamFOVRealDelta(Globals.mainCam, 60, 45, .15f));
			}
			else {}
		}
	}
}
