/*
 * Drives the main camera rig through a small state machine and switches the main camera's screen
 * effects on and off. WakeyWakey caches the effect and helper components from Globals.mainCam and
 * applies the starting state, so it has to run before any method that touches those components.
 * SetCamState leaves the previous state through TransitionOut and enters the new one through
 * Transitions, while LateUpdate runs the current state's per-frame work through FSM. Coroutines
 * ramp field of view, noise and vortex angle over time, and the collision and trigger callbacks
 * start noise or a short tumble effect depending on the other object's tag.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using UnityEngine;

[System.Serializable]
public class CamMgr : MonoBehaviour 
{
	/// <summary>
	/// The values are sparse (0, 1, 4, 5). DebugInput wraps indices modulo 5, so it never reaches
	/// state 5.
	/// </summary>
	public enum CamStates
	{
		DoNothing		= 0,
		LookAtTarget	= 1,
		CamFollow		= 4,
		CamWobble		= 5
	}
	
	/// <summary>
	/// Starting state read by WakeyWakey; SetCamState keeps it in step with currentState
	/// afterwards.
	/// </summary>
	public CamStates currentCamState = CamStates.DoNothing;
	
	public Transform target;
	public float damping = 5.0f; 
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public GameObject shadowCam;
	public GameObject shadowCamDummy1;
	public GameObject shadowCamDummy2;
	
	private float viewportYMax = 0.0f;
	
	private CamFollow camFollow;
	private CamWobble camWobble;

	/// <summary>
	/// Stays -1 until the first SetCamState; while negative, FSM falls to its default branch and
	/// does nothing each frame.
	/// </summary>
	private int currentState = -1;
	private float xFactor;
	/// <summary>
	/// State most recently entered by Transitions, which TransitionOut later leaves; -1 makes the
	/// first TransitionOut return at once.
	/// </summary>
	private int prevState = -1;
	
	private BlurEffect camBlur;
	private MotionBlur camMotionBlur;
	private GrayscaleEffect camGray;
	private GlowEffect camGlow;
	private NoiseEffect camNoise;
	private SepiaToneEffect camSepia;
	private VortexEffect camVortex;
	private ContrastStretchEffect camContrast;
	
	private Vector3 startPos;
	private Quaternion startRot;
	
	private FadeOutLineOfSight fadeOutLineOfSight;

	/// <summary>
	/// Last value given to SetPlayerShadowState; SetPlayerShadowPosition moves the shadow camera
	/// only while this is 0.
	/// </summary>
	private int shadowCamState = 0;
	
	public void WakeyWakey()
	{
		Camera mainCam = Globals.mainCam;
		camBlur = (BlurEffect)mainCam.GetComponent(typeof(BlurEffect));
		camMotionBlur = (MotionBlur)mainCam.GetComponent(typeof(MotionBlur));
		camGray = (GrayscaleEffect)mainCam.GetComponent(typeof(GrayscaleEffect));
		camGlow = (GlowEffect)mainCam.GetComponent(typeof(GlowEffect));
		camNoise = (NoiseEffect)mainCam.GetComponent(typeof(NoiseEffect));
		camSepia = (SepiaToneEffect)mainCam.GetComponent(typeof(SepiaToneEffect));
		camVortex = (VortexEffect)mainCam.GetComponent(typeof(VortexEffect));
		camContrast = (ContrastStretchEffect)mainCam.GetComponent(typeof(ContrastStretchEffect));
		camFollow = (CamFollow)mainCam.GetComponent(typeof(CamFollow));
		camWobble = (CamWobble)mainCam.GetComponent(typeof(CamWobble));
		fadeOutLineOfSight = (FadeOutLineOfSight)mainCam.GetComponent(typeof(FadeOutLineOfSight));
		
		// The state is applied after caching because the transitions use camFollow and camWobble.
		// If the starting state is CamFollow, SetCamState turns -1 into 4 and returns early, so no
		// transition runs.
		SetCamState((int)currentCamState);
		startPos = transform.position;
		startRot = transform.rotation;
	}
	
	public void LateUpdate()
	{
		FSM(currentState);
	}

	public void DebugInput()
	{
		// Starting from 0, the cycle is 0, 1, 2, 3, 4, 0; states 2 and 3 fall to the default
		// branches of FSM, Transitions and TransitionOut, so they change nothing.
		SetCamState((currentState + 1 + 5) % 5);
	}
	
	public void SetCamState(int state)
	{
		// Normalises the initial -1 to 4 before the duplicate check; states 0 to 5 stay as they are.
		if(currentState < 0) currentState = (currentState + 5) % 5;
		
		// Asking for the current state again skips both transitions. Example: a first call with 0
		// turns -1 into 4, passes this check, runs TransitionOut(-1), which returns, and then runs
		// Transitions(0).
		if(currentState == state) return;
		
		// A negative request falls back to the state held in currentCamState.
		if(state < 0) currentState = (int)currentCamState;
		else currentState = state;
		
		if((int)currentCamState != currentState) currentCamState = (CamStates)currentState;
		
		// TransitionOut has to read prevState before Transitions overwrites it with the new state.
		TransitionOut(prevState);
		Transitions(currentState);
	}
	
	public void FSM(int state)
	{
		// Only states 1 and 4 do per-frame work. State 4 re-enables CamFollow every frame, but
		// CamFollowState writes only when it is off. States 0 and 5 rely on components switched
		// during the transitions.
		switch(state)
		{
			case 0:		return;
			case 1:		LookAtTarget();			break;
			case 4:		CamFollowState(true);	break;
			case 5:		return;
			default:	break;
		}
	}
	
	public void Transitions(int state)
	{
		// Recorded first so the next SetCamState knows which state to leave, even for states with
		// no entry action.
		prevState = state;
		
		switch(state)
		{
			case 0:
				// State 0 turns following off and clears the target; TransitionOut(0) puts the
				// player back as target.
				CamFollowState(false);
				SetCamTarget(false);
				break;
			
			case 1:
				break;
				
			case 4:
				break;
				
			case 5:
				// CamWobble runs as its own component; TransitionOut(5) disables it again.
				CamWobbleState(true);
				break;
			
			default:
				break;
		}
	}
	
	public void TransitionOut(int prevState)
	{
		switch(prevState)
		{
			// No state has been entered yet, so there is nothing to undo.
			case -1: 	return;
				
			case 0:		SetCamTarget(true);			break;
				
			case 1:		return;
					
			case 4:		CamFollowState(false);			break;
				
			case 5:		CamWobbleState(false);			break;
				
			default: break;
		}
	}
	
	public void CamFollowState(bool status)
	{
		// Writes enabled only when it differs, so FSM can call this every frame.
		if(camFollow.enabled != status) camFollow.enabled = status;
	}
	
	public void LookAtTarget()
	{
		// The camera's own non-kinematic rigidbody is stopped so that only the rotation changes
		// here.
		if(rigidbody && !rigidbody.isKinematic) rigidbody.velocity = Vector3.zero;
		
		var position = transform.position;
		var norot = transform.rotation;
	
		if (target)
		{       
			var targetRot = Quaternion.LookRotation(target.position - position); 
			
			// Turns a fraction Time.deltaTime * damping of the way toward the target each frame.
			// With damping 5 at 0.02 s per frame that fraction is 10 percent; Slerp clamps it at
			// 1, so a very long frame snaps straight to the target.
			transform.rotation = Quaternion.Slerp(norot, targetRot, Time.deltaTime * damping);
		}
	}

	public void CamWobbleState(bool state)
	{
		if(camWobble.enabled != state) camWobble.enabled = state;
	}

	public void SetCamScreenFX(string effect, bool status)
	{
		// Unknown effect names reach the default branch and change nothing; the named components
		// come from WakeyWakey.
		switch(effect)
		{
			case "blur":
				if(camBlur.enabled != status) camBlur.enabled = status;
				break;
				
			case "motionBlur":
				if(camMotionBlur.enabled != status) camMotionBlur.enabled = status;
				break;
				
			case "gray":
				if(camGray.enabled != status) camGray.enabled = status;
				break;
				
			case "glow":
				if(camGlow.enabled != status) camGlow.enabled = status;
				break;
				
			case "noise":
				if(camNoise.enabled != status) camNoise.enabled = status;
				break;
				
			case "sepia":
				if(camSepia.enabled != status) camSepia.enabled = status;
				break;
				
			case "vortex":
				if(camVortex.enabled != status) camVortex.enabled = status;
				break;
				
			case "contrast":
				if(camContrast.enabled != status) camContrast.enabled = status;
				break;
				
			default: 
				break;
		}
	}
	
	public IEnumerator LerpCamFOV(Camera target, float startFOV, float endFOV, float duration) 
	{
		// A negative startFOV means starting from the camera's current field of view.
		if(startFOV < 0) startFOV = target.fieldOfView;
		
		float lerp;
		// Example: going from 60 to 30 over 1 s, t = 0.5 gives 45. A duration of 0 skips the loop.
		for(float t = 0;t < duration; t += Time.deltaTime) 
		{
 			lerp = Mathf.Lerp(startFOV, endFOV, t / duration);

 			target.camera.fieldOfView = lerp;
 			yield return null;
		}
		
		// The loop stops before t reaches duration, so the exact end value is written here.
		target.camera.fieldOfView = endFOV;
	}
	
	public IEnumerator LerpCamFOVRealDelta(Camera target, float startFOV, float endFOV, float duration) 
	{
		if(startFOV < 0) startFOV = target.fieldOfView;
		
		float lerp;
		// Same as LerpCamFOV, except that t advances by GameTimeMgr.GetRealDeltaTime() instead of
		// Time.deltaTime.
		for(float t = 0;t < duration; t += GameTimeMgr.GetRealDeltaTime()) 
		{
 			lerp = Mathf.Lerp(startFOV, endFOV, t / duration);

 			target.camera.fieldOfView = lerp;
 			yield return null;
		}
		
		target.camera.fieldOfView = endFOV;
	}
	
	public void SetNewTarget(Transform newTarget)
	{
		// SendMessage also reaches this method on this component; target already equals newTarget
		// by then, so this check ends that re-entrant call.
		if(target != newTarget) 
		{
			target = newTarget;
			SendMessage("SetNewTarget", newTarget, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetCamFOV(Camera target, float setFOV)
	{
		target.fieldOfView = setFOV;
	}
	
	public float GetCamFOV(Camera cam)
	{
		return cam.fieldOfView;
	}

	public void SetPlayerShadowState(int state)
	{
		// Stored even for values outside 0 to 2, which then move and show nothing.
		shadowCamState = state;
		
		switch(shadowCamState)
		{
			// State 0 parks the shadow camera at the first dummy and deactivates it with its
			// children; 1 and 2 activate it at the first or second dummy.
			case 0:
				shadowCam.transform.position = shadowCamDummy1.transform.position;
				if(shadowCam.active) shadowCam.SetActiveRecursively(false);
				break;
			
			case 1:
				shadowCam.transform.position = shadowCamDummy1.transform.position;
				if(!shadowCam.active) shadowCam.SetActiveRecursively(true);
				break;

			case 2:
				shadowCam.transform.position = shadowCamDummy2.transform.position;
				if(!shadowCam.active) shadowCam.SetActiveRecursively(true);
				break;
				
			default: 
				break;
		}
	}
	
	public void SetPlayerShadowPosition(float input)
	{
		xFactor = input;
		
		if(shadowCamState == 0)
		{
			Vector3 localPos = shadowCam.transform.localPosition;
			// Maps input 0 to 1 linearly onto z from 0.125 to 0.9, then clamps: 0 gives 0.125, 0.5
			// gives 0.5125, and 1 or more gives 0.9.
			localPos.z = Mathf.Clamp(xFactor * (0.9f - 0.125f) + 0.125f, 0.125f, 0.9f);
			shadowCam.transform.localPosition = localPos;
		}
	}
	
	public void SetBlurAmount(float amount)
	{
	}
	
	public void LerpBlurAmount(float startAmount, float endAmount, float duration) 
	{

	}
	
	public void SetMotionBlurAmount(float blurAmount)
	{
		camMotionBlur.blurAmount = blurAmount;
	}
	
	public void SetVortexAngle(float angle)
	{
		camVortex.angle = angle;
	}
	
	public IEnumerator FadeMainCamScreenNoise(string direction, float duration)
	{
		float target = 0;
		float start = 0;
		float startMin = 0;
		float grainMax = 0;
		float grainMin = 0;
		// "in" fades from 0 up to the intensities currently set on the noise component, "out"
		// fades them down to 0, and any other direction does nothing.
		switch (direction)
		{
		    case "in":
				start = 0;
				// The current values become the fade-in goals, and scratchIntensityMax follows the
				// grain maximum. Example: after an "out" reset, grain max and scratch ramp from 0
				// to 5 and grain min from 0 to 1.
				target = camNoise.grainIntensityMin;
				startMin = camNoise.grainIntensityMax;
				camNoise.enabled = true;
		        for(float t = 0;t < duration; t += Time.deltaTime) 
				{
					grainMax = Mathf.Lerp(start, startMin, t / duration);
					camNoise.grainIntensityMax = grainMax;
					camNoise.scratchIntensityMax = grainMax;
					grainMin = Mathf.Lerp(start, target, t / duration);
					camNoise.grainIntensityMin = grainMin;
					yield return null;
				}
				
				camNoise.grainIntensityMax = startMin;
				camNoise.scratchIntensityMax = startMin;
				camNoise.grainIntensityMin = target;
		        break;
		
		
		    case "out": 
				start = camNoise.grainIntensityMax;
				startMin = camNoise.grainIntensityMin;
				target = 0;
		        for(float t = 0;t < duration; t += Time.deltaTime) 
				{
					grainMax = Mathf.Lerp(start, target, t / duration);

					camNoise.grainIntensityMax = grainMax;
					camNoise.scratchIntensityMax = grainMax;
					grainMin = Mathf.Lerp(startMin, target, t / duration);
					camNoise.grainIntensityMin = grainMin;
					yield return null;
				}
				
		        camNoise.grainIntensityMax = target;
			    camNoise.scratchIntensityMax = target;
			    camNoise.grainIntensityMin = target;

		        camNoise.enabled = false;
				// Reset after disabling because the next "in" fade uses whatever values it finds
				// as its goals.
				camNoise.grainIntensityMin = 1;
				camNoise.grainIntensityMax = 5;
				camNoise.scratchIntensityMax = 0.25f;
		        break;

		
		    default: 
		        break;
		}
	}

	public void RestoreStartTransform()
	{
		transform.position = startPos;
		transform.rotation = startRot;
	}
	
	public void SetCamTarget(bool forPlayer)
	{
		// true assigns the player only when no target is set, so an existing target is kept. false
		// clears the target on CamFollow and CamWobble, while fadeOutLineOfSight keeps its last
		// target.
		switch(forPlayer)
		{
			case true:
				if(!target) 
				{
					target = Globals.playerTr;
					camFollow.target = target;
					camWobble.target = target;
					fadeOutLineOfSight.target = target;
				}
				break;
				
			case false:
				if(target) 
				{
					target = null;
					camFollow.target = target;
					camWobble.target = target;
				}
				break;
		}
	}
	
	public void EnableFadeOutLineOfSight(bool state )
	{
		if(fadeOutLineOfSight.enabled != state) fadeOutLineOfSight.enabled = state;
	}
	
	public bool GetCamWobbleState()
	{
		return camWobble.enabled;
	}

	public IEnumerator DoVortexTransition(bool incoming, float maxAngle, float duration)
	{
		// Each direction takes half of duration, so with duration 2 the angle ramps over 1 second.
		// Incoming leaves the vortex on at maxAngle; outgoing ramps from maxAngle to 0 and then
		// turns the effect off.
		if(incoming)
		{
			SetCamScreenFX("vortex", true);
			
			for(float t = 0;t < duration * 0.5f; t += Time.deltaTime) 
			{
 				camVortex.angle = Mathf.Lerp(0, maxAngle, t / (duration * 0.5f));
 				yield return null;
			}
			camVortex.angle = maxAngle;
		}
		else if(!incoming)
		{
			for(float t = 0;t < duration * 0.5f; t += Time.deltaTime) 
			{	
 				camVortex.angle = Mathf.Lerp(maxAngle, 0, t / (duration * 0.5f));
				
 				yield return null;
			}
			
			camVortex.angle = 0;
			
			SetCamScreenFX("vortex", false);
		}
	}
	
	public void OnCollisionEnter( Collision col )
	{
		Debug.Log(Time.time.ToString("f2") + ", currentColliderTag: " + col.collider.gameObject.tag);
		
		// Tumbler starts the short tumble effect; Floor turns noise on until OnCollisionExit turns
		// it off.
		switch(col.collider.gameObject.tag)
		{
			case "Tumbler":
				StartCoroutine(DoTumbler());
				break;
				
			case "Floor":
				SetCamScreenFX("noise", true);
				break;
				
			default: 
				break;
		}
	}
	
	public void OnTriggerEnter(Collider col)
	{
		var colliderTag = col.gameObject.tag;
		
		Debug.Log(Time.time.ToString("f2") + ", currentColliderTag: " + colliderTag);
		
		// Triggers get the same handling as collisions, but there is no trigger-exit handler to
		// turn the floor noise off.
		switch(colliderTag)
		{
			case "Tumbler":
				StartCoroutine(DoTumbler());
				break;
				
			case "Floor":
				SetCamScreenFX("noise", true);
				break;
				
			default: 
				break;
		}
	}
	
	public void OnCollisionExit( Collision col )
	{
		switch(col.collider.gameObject.tag)
		{
			case "Floor":
				SetCamScreenFX("noise", false);
				break;
				
			default: 
				break;
		}
	}
	
	/// <summary>
	/// Motion blur turns off after 0.5 seconds of scaled time, but wobble stays on and the camera
	/// state is not changed.
	/// </summary>
	public IEnumerator DoTumbler()
	{
		SetCamScreenFX("motionBlur", true);
		CamWobbleState(true);	
		Globals.soundMgr.GetPlayerSounds().PlaySound("land");
		yield return new WaitForSeconds(0.5f);
		SetCamScreenFX("motionBlur", false);
	}
	
	public void Main()
	{
	}
}
