/*
 * Plays an animated logo intro and then switches scene. Start places the main camera and sets up
 * the screen effects, waits for player prefs on the web player, and then runs DoSplash. DoSplash
 * drops the red ball under physics and waits until SetCrumpleMeshEnabled sets ballStopped. It then
 * starts many tween coroutines at once to stretch and pop the red and yellow balls into logo
 * pieces. When DoSplash ends it records timeOut and sets ready. From then on, UserInput(true) or
 * Update, three seconds later, starts DoExitTransition, which fades to white and loads nextScene.
 */
using UnityEngine;
using System.Collections;

public class SplashSrc : MonoBehaviour {
										
   		/// <summary>
   		/// Drives several timings. At the default of 4, Start waits 0.4s, the noise fade lasts 4s
   		/// and DoSplash waits 3s, and the exit fade lasts 4s with the scene switching after 3.9s.
   		/// </summary>
   		public float splashDuration = 4f;
   		public Scenes nextScene = Scenes.MainMenu;
	
	   
		public Transform ballRedTR;
		public Transform ballRedRoot;
		public FX_CrumpleMesh ballRedCrumpleMesh;
		public AddForceOnEnable ballRedAddForceOnEnable;
		public Transform ballYellowTR;
		public Transform ballYellowRoot;
		public FX_CrumpleMesh ballYellowCrumpleMesh;
		
		public Transform floorPlane;
		
		public Transform stopWall;
		
		public Light splashLight;
		
		public Transform logoRotationTR;
		public MeshRenderer[] logoPieces;
		public Transform swirlA;
		public Transform swirlB;
		public float swirlSpeed = 2;
		
		/// <summary>
		/// SetCrumpleMeshEnabled sets this. It stops the swirl spin in Update and releases DoSplash
		/// from its wait loop.
		/// </summary>
		private bool ballStopped = false;
		/// <summary>
		/// True only from the end of DoSplash until an exit starts. UserInput, Update and
		/// DoExitTransition all check it.
		/// </summary>
		private bool ready = false;
		/// <summary>
		/// Time.time when DoSplash finished. Update leaves the scene on its own 3 seconds after
		/// this.
		/// </summary>
		private float timeOut = 0;
		private bool userOK = false;
		
		public Transform dummyCamTR;
		
		public AudioClip rollSnd;
		public AudioClip tinkSndA;
		public AudioClip popSndA;
		public AudioClip stretchSndA;
		public AudioClip fadeInSnd;
		public AudioClip bubblesSnd;
		
		
		
		// Use this for initialization
		public IEnumerator Start () {
				// Copies dummyCamTR's world position and rotation onto the main camera.
				DoMatchTR (Camera.main.transform, dummyCamTR);

				// Lets the red and yellow balls overlap without pushing each other.
				Physics.IgnoreCollision(ballRedTR.collider, ballYellowTR.collider, true);
				Globals.mainCam.backgroundColor = Color.white;

				Globals.camMgr.SetCamScreenFX ("noise", true);
				Globals.camMgr.SetCamFOV (Globals.mainCam, 60);
				
				//wait until player prefs are loaded
				if (Globals.instance.GetIsWebPlayer ()) {
						// On the web player, the coroutine yields once per frame until prefs
						// report loaded.
						while (!PlayerPrefsx.loaded) {
								yield return null;
						}
				}
				
				Globals.soundMgr.PlayGuiSound ("splashIntro");
				yield return new WaitForSeconds(splashDuration * 0.1f);
				
				// If the demo time has expired, DoSplash never runs. ready then stays false, so
				// neither UserInput nor Update starts the exit.
				if (!Globals.trackingMgr.GetDemoTimeExpired()) StartCoroutine (DoSplash () );
		}
		
		

		
		public void UserInput(bool state) {
				// A false state is ignored, and so is input before the intro has finished.
				if (state && ready) StartCoroutine(DoExitTransition());
		}
		
		
	
		public void Update () {
				// DoExitTransition clears ready before its first yield. So although this check
				// runs every frame, only one exit starts.
				if (Time.time > timeOut + 3 && ready) {
						StartCoroutine(DoExitTransition());
				}
				
				if (!ballStopped) {
						// swirlB turns at half of swirlA's rate. At swirlSpeed 2 that is 2 and 1
						// degrees per second about world up.
						swirlA.Rotate(Vector3.up * Time.deltaTime * swirlSpeed, Space.World);
						swirlB.Rotate(Vector3.up * Time.deltaTime * (swirlSpeed * 0.5f), Space.World);
				}
		}
	
	
		
		
		
		
		public IEnumerator DoSplash () {
				
				if (!Globals.trackingMgr.GetDemoTimeExpired()) {
						// The fade coroutine runs on camMgr, so it keeps going apart from this
						// component.
						Globals.camMgr.StartCoroutine (Globals.camMgr.FadeMainCamScreenNoise ("out", splashDuration));
						yield return new WaitForSeconds(splashDuration * 0.75f);
				}
				
				
				// Grows the swirl group from zero to full size in 0.25s.
				StartCoroutine(DoScaleLocalTR(swirlA.parent, Vector3.zero, Vector3.one, 0.25f));
			
				
				//drop the red ball
				ballRedAddForceOnEnable.enabled = true;
				// Turning kinematic off hands the red ball to physics, together with the force
				// component enabled just above.
				ballRedTR.rigidbody.isKinematic = false;
				
				
				audio.clip = rollSnd;
				audio.Play();
				// Held here until SetCrumpleMeshEnabled flags the ball as stopped.
				while (!ballStopped) {
						yield return null;
				}
				
				
				//end phys
				ballRedTR.rigidbody.freezeRotation = true;
				stopWall.gameObject.active = false;
				
				audio.Stop();
				audio.clip = tinkSndA;
				audio.Play();
				
				yield return new WaitForSeconds(0.5f);
				
				//anim ball
				Vector3 newPos = ballRedTR.position;
				// Centres the ball on x before it is frozen for the scripted animation.
				newPos.x = 0;
				ballRedTR.position = newPos;
				
				// Kinematic with no gravity, so physics no longer moves the ball while its scale
				// is tweened.
				ballRedTR.rigidbody.isKinematic = true;
				ballRedTR.rigidbody.useGravity = false;
				
				StartCoroutine(DoScaleLocalTR(swirlA.parent, Vector3.one, Vector3.zero, 0.5f));
				
				audio.clip = stretchSndA;
				audio.Play();
				ballRedCrumpleMesh.enabled = true;
				// The crumple effect scale goes from 0.1 to 0.2 over 0.25s.
				StartCoroutine(DoLerpCrumpleMeshScale(ballRedCrumpleMesh, 0.1f, 0.2f, 0.25f));
				yield return new WaitForSeconds(0.15f);
				// Three stretch steps: 1 to 1.5 over 0.5s, 1.5 to 2.5 over 0.25s, and 2.5 to 4
				// over 0.15s. Each following wait (0.65, 0.35, 0.25) is longer than the step
				// before it, so no two tweens on ballRedRoot overlap.
				StartCoroutine(DoScaleLocalTR(ballRedRoot, Vector3.one, new Vector3(1.5f, 1.5f, 1.5f), 0.5f));	
				
				yield return new WaitForSeconds(0.65f);
				StartCoroutine(DoScaleLocalTR(ballRedRoot, new Vector3(1.5f, 1.5f, 1.5f), new Vector3(2.5f, 2.5f, 2.5f), 0.25f));
				yield return new WaitForSeconds(0.35f);
				StartCoroutine(DoScaleLocalTR(ballRedRoot, new Vector3(2.5f, 2.5f, 2.5f), new Vector3(4, 4, 4), 0.15f));
				yield return new WaitForSeconds(0.25f);
				
				audio.clip = popSndA;
				audio.Play();
				
				// The pop hides the red ball and the floor and reveals logo pieces 0 and 2.
				// logoPieces needs at least six entries, since indices 0 to 5 are used.
				ballRedTR.gameObject.active = false;
				floorPlane.gameObject.active = false;
				StartCoroutine(DoScaleLocalTR(logoPieces[0].transform, new Vector3(0.5f, 0.5f, 0.5f), Vector3.one, 0.1f));
				logoPieces[0].enabled = true;
				StartCoroutine(DoScaleLocalTR(logoPieces[2].transform, new Vector3(0.5f, 0.5f, 0.5f), Vector3.one, 0.1f));
				logoPieces[2].enabled = true;
				// Piece 2 starts from its own current rotation and turns toward logoRotationTR
				// over 7 seconds.
				StartCoroutine(DoRotateLerp(logoPieces[2].transform, logoPieces[2].transform, logoRotationTR, 7));
				// Raises the white light's intensity from 0.5 to 0.85 over 1 second.
				StartCoroutine(DoLightFadeColorIntensity(splashLight, Color.white, 0.5f, Color.white, 0.85f, 1));
				
				
				ballYellowRoot.localPosition = ballRedTR.localPosition;
				// Places the yellow ball's root at local (0, 1.25, 0) before its crumple effect
				// starts.
				ballYellowRoot.localPosition = new Vector3(0, 1.25f, 0);
				ballYellowCrumpleMesh.enabled = true;
				
				yield return new WaitForSeconds(0.15f);
				
				// PlayClipAtPoint uses its own temporary source, so the bubbles overlap the
				// stretch sound on this object's source.
				AudioSource.PlayClipAtPoint(bubblesSnd, transform.position, 1.0f);
				// The raised pitch stays on this source until it is reset to 1 after the second
				// pop.
				audio.pitch = 1.5f;
				audio.clip = stretchSndA;
				audio.Play();
				
				StartCoroutine(DoScaleLocalTR(ballYellowRoot, Vector3.one, new Vector3(1.25f, 1.25f, 1.25f), 0.25f));
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(DoScaleLocalTR(ballYellowRoot, new Vector3(1.25f, 1.25f, 1.25f), new Vector3(1.5f, 1.5f, 1.5f), 0.15f));	
				
				yield return new WaitForSeconds(0.25f);
				StartCoroutine(DoScaleLocalTR(ballYellowRoot, new Vector3(1.5f, 1.5f, 1.5f), new Vector3(2.5f, 2.5f, 2.5f), 0.1f));
				yield return new WaitForSeconds(0.25f);
				
				audio.pitch = 1.5f;
				audio.clip = popSndA;
				audio.Play();
				
				ballYellowTR.gameObject.active = false;
				logoPieces[1].enabled = true;
				StartCoroutine(DoScaleLocalTR(logoPieces[1].transform, new Vector3(0.5f, 0.5f, 0.5f), Vector3.one, 0.1f));
				logoPieces[3].enabled = true;
				StartCoroutine(DoScaleLocalTR(logoPieces[3].transform, new Vector3(0.5f, 0.5f, 0.5f), Vector3.one, 0.1f));
				// Piece 1 spins 60 degrees per second about world forward for 5.85s. Over the same
				// time, piece 3 turns toward logoRotationTR.
				StartCoroutine(DoRotateForDuration(logoPieces[1].transform, Vector3.forward, 60f, Space.World, 5.85f));
				StartCoroutine(DoRotateLerp(logoPieces[3].transform, logoPieces[3].transform, logoRotationTR, 5.85f));

				// Waits for half the pop clip before the fade-in sound starts.
				yield return new WaitForSeconds(popSndA.length * 0.5f);
				
				audio.pitch = 1;
				audio.clip = fadeInSnd;
				audio.Play();
				
				yield return new WaitForSeconds(0.1f);
				
				logoPieces[4].enabled = true;
				StartCoroutine(DoScaleLocalTR(logoPieces[4].transform, Vector3.zero, Vector3.one, 0.1f));
				logoPieces[5].enabled = true;
				StartCoroutine(DoScaleLocalTR(logoPieces[5].transform, Vector3.zero, Vector3.one, 0.1f));
				
				


				// After the fade-in clip has played through, the timeout clock starts and input is
				// accepted.
				yield return new WaitForSeconds(fadeInSnd.length);
				timeOut = Time.time;
				ready = true;
		}
		
		
		
		
		
		
		/// <summary>
		/// Does nothing unless ready is set. It switches to nextScene 0.1s before splashDuration
		/// ends, which is 3.9s at the default.
		/// </summary>
		public IEnumerator DoExitTransition () {
				if (ready) {
						ready = false;
						Globals.camMgr.SetCamScreenFX ("noise", false);
						GameUtils.FadeScreenIn(Color.white, splashDuration, 0);
						yield return new WaitForSeconds(splashDuration - 0.1f);
						Globals.sceneMgr.SetSceneState((int)nextScene);
				}
		}
		
		
		
		/// <summary>
		/// The tag is ignored. The only effect is marking the red ball as stopped.
		/// </summary>
		public void SetCrumpleMeshEnabled (string collisionTag) {
				ballStopped = true;
		}
		
		
		
		
		
		/// <summary>
		/// The intensity and colour are lerped by t/duration, with t growing by deltaTime after
		/// each yield. The first frame applies the start values, and the end values are set after
		/// the loop because the last in-loop fraction is below 1. With a duration of zero or less,
		/// the end values are applied at once.
		/// </summary>
		public IEnumerator DoLightFadeColorIntensity(Light target, 
														Color newStartColor, 
														float newStartIntensity, 
														Color newEndColor, 
														float newEndIntensity, 
														float duration) { 
				float startIntensity = newStartIntensity;
				float endIntensity = newEndIntensity;
				Color startColor = newStartColor;
				Color endColor = newEndColor;
				
				float newIntensity;
				Color newColor;
				float t = 0;
				while (t < duration) {
						newIntensity = Mathf.Lerp(startIntensity, endIntensity, t/duration);
						newColor = Color.Lerp(startColor, endColor, t/duration);
						if (target) {
								target.intensity = newIntensity;
								target.color = newColor;
						}
						yield return null;
						t += Time.deltaTime;
				}
				target.intensity = endIntensity;
				target.color = endColor;
		}
	
	
		
		
		/// <summary>
		/// Lerps the alpha of the target's material colour from start to end over the duration. If
		/// the target is gone mid-fade, the coroutine ends.
		/// </summary>
		public IEnumerator DoFadePoly(Transform target, 
														 float newStartValue, 
														 float newEndValue, 
														 float duration) { 
				float startValue = newStartValue;
				float endValue = newEndValue;
				
				float newValue;
				float t = 0;
				while (t < duration) {
						newValue = Mathf.Lerp(startValue, endValue, t/duration);
						if (target) {
								Color newColor;
								float colorVal = newValue;
								newColor = target.renderer.material.color;
								newColor.a = colorVal;
								target.renderer.material.color = newColor;
						}
						else yield break;
						
						yield return null;

						t += Time.deltaTime;
				}
				if (target) {
						Color newColor = target.renderer.material.color;
						newColor.a = endValue;
						target.renderer.material.color = newColor;
				}
		}
		
		
		/// <summary>
		/// Both rotations are read once at the start, so later changes to endRotTR are not
		/// followed. When target and startRotTR are the same, the turn begins from the current
		/// rotation.
		/// </summary>
		public IEnumerator DoRotateLerp (Transform target, 
															Transform startRotTR, 
															Transform endRotTR, 
															float duration) { 
				Quaternion startRot = startRotTR.rotation;
				Quaternion endRot = endRotTR.rotation;
				
				float t = 0;
				while (t < duration) {
						
						if (target) target.rotation = Quaternion.Lerp(startRot, endRot, t/duration);
						yield return null;
						t += Time.deltaTime;
				}
				
				if (target) target.rotation = endRot;

		}
		
		
		/// <summary>
		/// Timed with Time.time rather than an accumulated t. The rate is speed times rotateAmount
		/// per second, for example 60 degrees per second about forward. There is no final snap.
		/// </summary>
		public IEnumerator DoRotateForDuration (Transform target, 
																		 Vector3 rotateAmount, 
																		 float speed, 
																		 Space relativeTo, 
																		 float duration) {
				
				float startTime = Time.time;
				while (Time.time < startTime + duration) {
						target.Rotate(rotateAmount * Time.deltaTime * speed, relativeTo);
						yield return null;
				}
		}
		
		
		
		/// <summary>
		/// Lerps localScale over the duration, then sets the exact end scale.
		/// </summary>
		public IEnumerator DoScaleLocalTR(Transform objTr, 
															 Vector3 newStartValue, 
															 Vector3 newEndValue, 
															 float duration) { 
				
				Vector3 startValue = newStartValue;
				Vector3 endValue = newEndValue;
				
				Vector3 newValue;
				float t = 0;
				while (t < duration) {
						newValue = Vector3.Lerp(startValue, endValue, t/duration);
						objTr.localScale = newValue;
						yield return null;
						t += Time.deltaTime;
				}
				
				objTr.localScale = endValue;
		}
		
		
		
		/// <summary>
		/// The same lerp pattern, applied to the crumple effect's scale value.
		/// </summary>
		public IEnumerator DoLerpCrumpleMeshScale(FX_CrumpleMesh crumpleMesh, 
															float newStartValue, 
															float newEndValue, 
															float duration) { 
				float startValue = newStartValue;
				float endValue = newEndValue;
				
				float newValue;
				float t = 0;
				while (t < duration) {
						newValue = Mathf.Lerp(startValue, endValue, t/duration);
						crumpleMesh.scale = newValue;
						yield return null;
						t += Time.deltaTime;
				}
				
				crumpleMesh.scale = endValue;

		}
		
		
		
		/// <summary>
		/// Runs three phases, each lasting the full duration. Vector3.Lerp clamps its fraction, so
		/// each phase reaches its target at 60%, 25% and 15% of the duration and holds there. With
		/// an end scale of 1, the path is 1, then 0.75, then 0.9375, then snapped back to 1. The
		/// total time is three times the duration.
		/// </summary>
		public IEnumerator DoScaleLocalUpAndDown (Transform objTr, Vector3 newStartValue, Vector3 newEndValue, float duration) {		
				Vector3 startValue = newStartValue;
				Vector3 endValue = newEndValue;
				
				Vector3 newValue;
				float t = 0;
				while (t < duration) {
						newValue = Vector3.Lerp(startValue, endValue, t/(duration * 0.6f));
						objTr.localScale = newValue;
						yield return null;
						t += Time.deltaTime;
				}
				objTr.localScale = endValue;
				
				startValue = endValue;
				endValue *= 0.75f;
				t = 0;
				while (t < duration) {
						newValue = Vector3.Lerp(startValue, endValue, t/(duration * 0.25f));
						objTr.localScale = newValue;
						yield return null;
						t += Time.deltaTime;
				}
				objTr.localScale = endValue;
				
				startValue = endValue;
				endValue *= 1.25f;
				t = 0;
				while (t < duration) {
						newValue = Vector3.Lerp(startValue, endValue, t/(duration * 0.15f));
						objTr.localScale = newValue;
						yield return null;
						t += Time.deltaTime;
				}
				
				objTr.localScale = newEndValue;
		}
		
		
		
		
		/// <summary>
		/// The first argument receives the second's world position and rotation.
		/// </summary>
		public void DoMatchTR (Transform targetObj, Transform dstObj) {
				
				targetObj.position = dstObj.position;
				targetObj.rotation = dstObj.rotation;
		}
}
