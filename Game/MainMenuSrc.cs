/*
 * Plays the animated main-menu intro, then idles until the player continues. OnEnable sets gravity
 * and lighting and starts InitObj, which places the squash target and camera. InitObj then either
 * runs the trajectory animation, which chains into the ground-bounce sequence, or jumps straight
 * to the end pose. Both paths finish in DoFaux, which shows the main-menu GUI, sets done and
 * pulses the target and logo without end. UserInput skips the intro while ready is set but done is
 * not, and once done calls TransitionOut to pick the next GUI state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class MainMenuSrc : MonoBehaviour 
{
	
	public Transform squashTarget;
	public Transform guiGameLogo;
	public Transform guiTarget;
	public Transform dummyCam;
	public Transform dummySquashStart;
	public Transform dummySquashEnd;
	public GameObject doFauxSnd;
	public AudioClip doFauxSndA;
	public AudioClip jumpSndA;
	public AudioClip jumpSndB;
	public AudioClip jumpSndC;
	public AudioClip doWhistle;
	public Color ambientLightColor;
	public Transform dummyLookAt0;
	public Transform dummyLookAt1;
	public Transform dummyLookAt2;
	public CharacterShadowPlus projectedShadow;
	public MeshRenderer companionMR;
	
	/// <summary>
	/// Clip first assigned to doFauxSnd, cached in Start so DoFaux can restore the looping sound
	/// after the whistle and squeak clips have replaced it.
	/// </summary>
	private AudioClip startFauxSndClip;
	/// <summary>
	/// When false, InitObj skips the trajectory and ground animations; TransitionOut clears it, so
	/// re-entering the menu goes straight to the idle loop.
	/// </summary>
	public bool showIntro;
	/// <summary>
	/// Set by InitObj after its 0.5 s delay and cleared in OnDisable; UserInput ignores input while
	/// it is false.
	/// </summary>
	private bool ready;
	/// <summary>
	/// Set when DoFaux starts; switches UserInput from skipping the intro to leaving the menu.
	/// </summary>
	private bool done;
	/// <summary>
	/// While true, DoFaux stops overwriting the volume, so a fade from FadeOutFauxSnd is not
	/// undone; only OnEnable clears it.
	/// </summary>
	private bool isFadingFauxSnd;
	/// <summary>
	/// Gravity in effect before OnEnable, restored in OnDisable.
	/// </summary>
	private Vector3 startGravity;
	public MainMenuSrc () {
		this.showIntro = true;
		this.ready = false;
		this.done = false;
		this.isFadingFauxSnd = false;
	}
	public void  Start (){
		// Unity runs Start after the first OnEnable, but DoFaux reads this only after InitObj's
		// 0.5 s wait.
		this.startFauxSndClip = this.doFauxSnd.audio.clip;
	}
	public void  OnEnable (){
		this.startGravity = Physics.gravity;
		// Fixed gravity, so CalculateJumpVerticalSpeed gives the same bounce heights whatever
		// gravity was set before.
		Physics.gravity = new Vector3 (0, 9.81f * -1, 0);
		this.done = false;
		RenderSettings.ambientLight = this.ambientLightColor;
		Globals.mainCam.backgroundColor = Color.white;
		this.doFauxSnd.audio.volume = 1f;
		this.isFadingFauxSnd = false;
		// 0 hides the companion, 1 shows it, and any other value leaves the renderer as it was.
		int enableCompanion = Globals.instance.GetCurrentEnableCompanionPref();
		if (enableCompanion == 0){
			this.companionMR.enabled = false;
		} else 
		if (enableCompanion == 1){
			this.companionMR.enabled = true;
		} else {}
		StartCoroutine(this.InitObj());
	}
	public void  OnDisable (){
		this.ready = false;
		Physics.gravity = this.startGravity;
	}
	
	public IEnumerator UserInput (bool gotKey){
		if (gotKey){
			if (this.ready && !this.done){
				// Stopping by name works because both coroutines were started by name.
				this.StopCoroutine("DoTrajectoryAnim");
				this.StopCoroutine("DoGroundAnim");
				// Waits until the target is snapped to its end pose before starting the idle loop.
				yield return this.StartCoroutine(this.InterruptTrajectory());
				this.StartCoroutine(this.DoFaux());
			} else 
			if (this.ready && this.done){
				// In the web player the menu is left only once level 1 has been downloaded; until
				// then the key press is ignored.
				if (Globals.instance.GetIsWebPlayer()){
					if (Globals.netMgr.IsLevelDownloaded(1)){
						this.TransitionOut();
					}
				} else {
					this.TransitionOut();
				}
			}
		}
	}
	
	public IEnumerator  InitObj (){
		GameUtils.FadeScreenOut(Color.white, 0.5f, 0);
		// Alpha is set on the shared material, so every renderer using it turns transparent;
		// DoTrajectoryAnim fades it back in.
		if (this.guiTarget.gameObject.renderer.sharedMaterial){
			Color color = this.guiTarget.gameObject.renderer.sharedMaterial.color;
			color.a = 0f;
			this.guiTarget.gameObject.renderer.sharedMaterial.color = color;
		}
		Globals.gameUtils.MatchTransform(this.squashTarget, this.dummySquashStart);
		Globals.gameUtils.MatchTransform(Globals.mainCam.transform, this.dummyCam);
		Globals.camMgr.SetCamFOV(Globals.mainCam, 35);
		// Input stays ignored during this wait, because ready is set only at the end.
		yield return new WaitForSeconds(0.5f);
		if (this.showIntro){
			// Started by name so UserInput can stop it with StopCoroutine.
			this.StartCoroutine("DoTrajectoryAnim");
		} else {
			this.StartCoroutine(this.InterruptTrajectory());
			this.StartCoroutine(this.DoFaux());
		}
		this.projectedShadow.SetEnable(true);
		this.ready = true;
	}
	
	/// <summary>
	/// The two waits add up to the clip length: for a 3 s clip, the overlay starts fading in at 1 s
	/// and the landing starts at 3 s.
	/// </summary>
	public IEnumerator  DoTrajectoryAnim (){
		AnimationState introAnimState = this.squashTarget.animation["GUI_MainMenu_Trajectory"];
		this.squashTarget.animation.Play();
		this.doFauxSnd.audio.loop = false;
		this.doFauxSnd.audio.clip = this.doWhistle;
		// OnEnable set the volume to 1, so this normally leaves it at the effects preference.
		this.doFauxSnd.audio.volume = this.doFauxSnd.audio.volume * Globals.instance.GetCurrentEffectsVolumePref();
		this.doFauxSnd.audio.Play();
		yield return new WaitForSeconds(introAnimState.length / 3);
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.FadePolyShared(this.guiTarget.gameObject, 0f, 1f, 0.5f));
		yield return new WaitForSeconds(introAnimState.length / 3 * 2);
		this.squashTarget.animation.Stop();
		Globals.camMgr.CamWobbleState(true);
		this.doFauxSnd.audio.clip = this.doFauxSndA;
		this.doFauxSnd.audio.volume = Globals.instance.GetCurrentEffectsVolumePref();
		this.doFauxSnd.audio.Play();
		// xFactorVar equals xFactorMax here, giving the strongest squash: width and depth 1.25,
		// height 0.75.
		this.StartCoroutine(this.DoFauxSoftbody(this.squashTarget, 1 * 25, 0, 25));
		this.StartCoroutine(this.DoFauxSoftbody(this.guiGameLogo, 1 * 2, 0, 5));
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.FadePolyShared(this.guiTarget.gameObject, 1f, 0f, 0.5f));
		// Started by name for the same reason as DoTrajectoryAnim.
		this.StartCoroutine("DoGroundAnim");
	}
	
	/// <summary>
	/// Four bounces of rising height (0.4, 0.4, 0.8 and 1.6), with louder jump sounds and stronger
	/// squashes. The target turns between the look-at dummies and ends facing dummyLookAt0 before
	/// handing over to DoFaux. Consecutive waits simply add up.
	/// </summary>
	public IEnumerator  DoGroundAnim (){
		Globals.gameUtils.MatchTransform(this.squashTarget, this.dummySquashEnd);
		yield return new WaitForSeconds(1.5f);
		// Gravity is turned on only now, so the target stays at dummySquashEnd until the first
		// bounce.
		this.SetTargetGravityEnabled(true);
		Globals.soundMgr.PlayClipAtPointCustom(this.jumpSndA, Globals.mainCam.gameObject, 0.5f, true);
		this.DoBounce(0.4f, 0f, 1f);
		this.StartCoroutine(this.DoFauxSoftbody(this.guiGameLogo, 1f * 0.5f, 0, 5));
		yield return new WaitForSeconds(0.5f);
		this.StartCoroutine(this.DoFauxSoftbody(this.squashTarget, 1 * 1, 0, 5));
		yield return new WaitForSeconds(0.4f);
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.RotateLerp(this.squashTarget, this.dummyLookAt0, this.dummyLookAt1, 0.3f));
		yield return new WaitForSeconds(1.2f);
		Globals.soundMgr.PlayClipAtPointCustom(this.jumpSndA, Globals.mainCam.gameObject, 0.5f, true);
		this.DoBounce(0.4f, 0f, 1f);
		this.StartCoroutine(this.DoFauxSoftbody(this.guiGameLogo, 1f * 0.5f, 0, 5));
		yield return new WaitForSeconds(0.5f);
		this.StartCoroutine(this.DoFauxSoftbody(this.squashTarget, 1 * 1, 0, 5));
		yield return new WaitForSeconds(0.4f);
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(0.1f);
		Globals.soundMgr.PlayClipAtPointCustom(this.jumpSndB, Globals.mainCam.gameObject, 0.75f, true);
		this.DoBounce(0.8f, 0f, 0.75f);
		this.StartCoroutine(this.DoFauxSoftbody(this.guiGameLogo, 1 * 1, 0, 5));
		yield return new WaitForSeconds(0.8f);
		this.StartCoroutine(this.DoFauxSoftbody(this.squashTarget, 1 * 2, 0, 5));
		this.DoSqueak(0.75f);
		yield return new WaitForSeconds(0.4f);
		yield return new WaitForSeconds(0.2f);
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.RotateLerp(this.squashTarget, this.dummyLookAt1, this.dummyLookAt2, 0.1f));
		yield return new WaitForSeconds(1.2f);
		yield return new WaitForSeconds(0.1f);
		Globals.soundMgr.PlayClipAtPointCustom(this.jumpSndC, Globals.mainCam.gameObject, 1f, true);
		this.DoBounce(1.6f, 0f, 0.5f);
		this.StartCoroutine(this.DoFauxSoftbody(this.guiGameLogo, 1 * 2, 0, 5));
		yield return new WaitForSeconds(1.1f);
		this.StartCoroutine(this.DoFauxSoftbody(this.squashTarget, 1 * 3, 0, 5));
		this.DoSqueak(0.5f);
		yield return new WaitForSeconds(0.4f);
		yield return new WaitForSeconds(0.6f);
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.RotateLerp(this.squashTarget, this.dummyLookAt2, this.dummyLookAt0, 0.8f));
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(0.4f);
		this.StartCoroutine(this.DoFaux());
	}
	
	public IEnumerator  DoFaux (){
		// Setting done here makes the next key press call TransitionOut.
		Globals.guiMgr.SetGuiState((int)GuiStates.MainMenuGUI);
		GUIMgr.guiMainMenuSrc.SetGuiVisible(true);
		this.done = true;
		this.doFauxSnd.audio.loop = true;
		this.doFauxSnd.audio.volume = 0.15f * Globals.instance.GetCurrentEffectsVolumePref();
		this.doFauxSnd.audio.clip = this.startFauxSndClip;
		this.doFauxSnd.audio.Play();
		// Loops until its coroutines are stopped or the object is deactivated.
		while (true){
			if (!this.isFadingFauxSnd){
				// Reapplied every cycle so changes to the effects volume preference take effect,
				// except while a fade is running.
				this.doFauxSnd.audio.volume = 0.25f * Globals.instance.GetCurrentEffectsVolumePref();
			}
			this.StartCoroutine(this.DoFauxSoftbody(this.squashTarget, 1 * 4, 0, 10));
			this.StartCoroutine(this.DoFauxSoftbody(this.guiGameLogo, 1 * 1, 0, 5));
			// One pulse every 0.55 s; with these factors the target pulse lasts about 0.39 s and
			// the logo pulse about 0.48 s, so pulses do not overlap.
			yield return new WaitForSeconds(0.55f);
		}
	}
	
	/// <summary>
	/// Squashes targetTransform (height down, width and depth up), then lets it spring back.
	/// Strength depends on where xFactorVar sits between xFactorMin and xFactorMax, which must
	/// differ; higher values squash harder and faster. For 4 between 0 and 10: percent 0.4, width
	/// 1.1, height 0.9, squash 0.04375 s, release 0.35 s. Scale is written as absolute values,
	/// replacing any existing scale.
	/// </summary>
	public IEnumerator  DoFauxSoftbody (Transform targetTransform, float xFactorVar, float xFactorMin, float xFactorMax){
		float xFactorPercent = (xFactorVar - xFactorMin) / (xFactorMax - xFactorMin);
		float stretchMin = Mathf.Clamp(xFactorPercent * (1.25f - 1) + 1, 1f, 1.25f);
		float stretchMax = Mathf.Clamp((1 - xFactorPercent) * (1 - 0.75f) + 0.75f, 0.75f, 1f);
		float stretchTime = Mathf.Clamp((1 - xFactorPercent) * (0.0625f - 0.015625f) + 0.015625f, 0.015625f, 0.0625f);
		float squashVal = 0f;
		float tXVal = 0f;
		Vector3 newScale;
		while (tXVal < stretchTime){
			newScale = targetTransform.localScale;
			newScale.y = Mathf.Lerp(1f, stretchMax, tXVal / stretchTime);
			targetTransform.localScale = newScale;
			squashVal = Mathf.Lerp(1f, stretchMin, tXVal / stretchTime);
			newScale = targetTransform.localScale;
			newScale.x = squashVal;
			targetTransform.localScale = newScale;
			newScale = targetTransform.localScale;
			newScale.z = squashVal;
			targetTransform.localScale = newScale;
			yield return null;
			tXVal += Time.deltaTime;
		}
		// The release phase takes eight times as long as the squash.
		stretchTime *= 8;
		tXVal = 0f;
		while (tXVal < stretchTime){
			newScale = targetTransform.localScale;
			newScale.y = Mathf.Lerp(stretchMax, 1f, tXVal / stretchTime);
			targetTransform.localScale = newScale;
			squashVal = Mathf.Lerp(stretchMin, 1f, tXVal / stretchTime);
			newScale = targetTransform.localScale;
			newScale.x = squashVal;
			targetTransform.localScale = newScale;
			newScale = targetTransform.localScale;
			newScale.z = squashVal;
			targetTransform.localScale = newScale;
			yield return null;
			tXVal += Time.deltaTime;
		}
	}
	/// <summary>
	/// Sets only the vertical velocity, so the body rises to bounceHeight under current gravity
	/// while its horizontal velocity is kept. The squash and squeak play at the moment of launch.
	/// </summary>
	public void  DoBounce (float bounceHeight, float squashMultiplier, float newVol){
		float speedCalc = this.CalculateJumpVerticalSpeed(bounceHeight);
		float newYVelocity = speedCalc;
		Vector3 returnVar = this.squashTarget.rigidbody.velocity;
		returnVar.y = newYVelocity;
		this.squashTarget.rigidbody.velocity = returnVar;
		this.StartCoroutine(this.DoFauxSoftbody(this.squashTarget, 1 * 4, 0, 10));
		this.DoSqueak(newVol);
	}
	public void  DoSqueak (float newVol){
		this.doFauxSnd.audio.clip = this.doFauxSndA;
		this.doFauxSnd.audio.volume = newVol * Globals.instance.GetCurrentEffectsVolumePref();
		this.doFauxSnd.audio.Play();
	}
	public float  CalculateJumpVerticalSpeed (float targetJumpHeight){
		// v = sqrt(2gh), with gravity.y negated because it points down; with OnEnable's -9.81, a
		// 0.4 bounce needs about 2.80 and a 1.6 bounce about 5.60.
		return Mathf.Sqrt(2 * targetJumpHeight * Physics.gravity.y * -1);
	}
	public void  SetTargetGravityEnabled (bool state){
		if (this.squashTarget.rigidbody.useGravity != state){
			this.squashTarget.rigidbody.useGravity = state;
		}
	}
	
	/// <summary>
	/// Jumps to the state the intro would end in: overlay hidden, animation stopped, target at
	/// dummySquashEnd. The single yield lets a caller wait one frame on it.
	/// </summary>
	public IEnumerator  InterruptTrajectory (){
		float lerp = 0f;
		Color newCol = this.guiTarget.gameObject.renderer.sharedMaterial.color;
		newCol.a = lerp;
		this.guiTarget.gameObject.renderer.sharedMaterial.color = newCol;
		this.squashTarget.animation.Stop();
		Globals.gameUtils.MatchTransform(this.squashTarget, this.dummySquashEnd);
		yield return null;
	}
	public void  SetShowIntro (bool state){
		if (this.showIntro != state){
			this.showIntro = state;
		}
	}
	public bool  GetDone (){
		return this.done;
	}
	
	public IEnumerator  FadeOutFauxSnd (){
		// Set first so DoFaux's loop cannot raise the volume mid-fade.
		this.isFadingFauxSnd = true;
		float startVolume = this.doFauxSnd.audio.volume;
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.FadeAudioClip(this.doFauxSnd.audio, startVolume, 0f, 1f));
		// Matches the 1 s fade, so a caller yielding on this resumes when the fade ends.
		yield return new WaitForSeconds(1f);
	}
	public void  TransitionOut (){
		// The next time the menu is enabled, InitObj skips the intro.
		this.showIntro = false;
		Globals.mainCam.backgroundColor = Color.white;
		// License preference 1 goes to path select and 0 to the demo screen; any other value
		// leaves the GUI state unchanged.
		if (Globals.instance.GetLicensePref() == 1){
			Globals.guiMgr.SetGuiState((int)GuiStates.PathSelectGUI);
		} else 
		if (Globals.instance.GetLicensePref() == 0){
			Globals.guiMgr.SetGuiState((int)GuiStates.DemoGUI);
		} else {}
	}
	public void  SetCompanionMREnabled (bool state){
		this.companionMR.enabled = state;
	}
	public void  Main (){}
}
