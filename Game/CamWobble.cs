/*
 * Shakes the object sideways along local x and rolls it about z in a few shrinking wobbles, then
 * restores the captured pose. A wobble starts in LateUpdate when hitmessage is set, which it is at
 * first and again by OnDisable, so each enable plays one shake. Every frame it also faces target
 * using its own up, and with autoDisable it turns itself off once the wobbles run out.
 */
using UnityEngine;

[System.Serializable]
public class CamWobble : MonoBehaviour{
	public Transform target;
	public float tiltAmplifier;
	public float startingWobbleDistance;
	public float distanceDecrease;
	public float wobbleSpeed;
	public int numberOfWobbles;
	public bool hitmessage;
	public bool autoDisable;

	private bool isHit;
	private float hitTime;
	private float tiltHitTime;
	private float originalPosition;
	private float originalTilt;
	private float wobbleDistance;
	private int wobbleNumber;
	
	public CamWobble () {
		this.tiltAmplifier = 1.8f;
		this.startingWobbleDistance = 0.8f;
		this.distanceDecrease = 0.5f;
		this.wobbleSpeed = 55;
		this.numberOfWobbles = 3;
		this.hitmessage = true;
		this.autoDisable = true;
		
		this.isHit = false;
		this.hitTime = 0;
		this.tiltHitTime = 0;
		this.originalPosition = 0;
		this.originalTilt = 0;
		this.wobbleDistance = 0;
		this.wobbleNumber = 0;
	}

	public void start(){
		if(!this.target) Debug.Log(""+Time.time.ToString("f2")+", specify a target cam in the wobble script!");
	}
	
	public void OnDisable(){
		this.hitmessage = true;
	}

	public void LateUpdate(){
		if(this.hitmessage){
			this.hitmessage = false;
			this.isHit = true;
			this.hitTime = Time.time;
			this.tiltHitTime = Time.time;
			this.originalPosition = this.transform.localPosition.x;
			this.originalTilt = this.transform.eulerAngles.z;
			this.wobbleNumber = this.numberOfWobbles;
			this.wobbleDistance = this.startingWobbleDistance;
		}
		
		if(this.isHit){
			// timer restarts with each wobble; one cycle ends once it passes 2π, about 0.114 s at
			// the default wobbleSpeed of 55.
			float timer = (Time.time - this.hitTime)*this.wobbleSpeed;
			float tiltTimer = (Time.time - this.tiltHitTime)*this.wobbleSpeed;
			float wobblePosition = this.originalPosition + Mathf.Sin(timer)*this.wobbleDistance;
			Vector3 localPosition = this.transform.localPosition;
			localPosition.x = wobblePosition;
			this.transform.localPosition = localPosition;
			// tiltTimer never restarts, so the roll is one half sine over the whole shake: after 3
			// cycles of 2π the argument is 6π/6 = π, back near originalTilt.
			float wobbleTilt = this.originalTilt + Mathf.Sin(tiltTimer/(this.numberOfWobbles*2))*this.tiltAmplifier;
			Vector3 eulerAngles = this.transform.eulerAngles;
			eulerAngles.z = wobbleTilt;
			this.transform.eulerAngles = eulerAngles;
			
			if(timer > Mathf.PI*2){
				this.hitTime = Time.time; // start new wobble
				// With the defaults the sideways reach goes 0.8, then 0.4, then 0.2.
				this.wobbleDistance *= this.distanceDecrease;
				this.wobbleNumber--;
				if(this.wobbleNumber == 0){
					this.isHit = false;
					// Writes the captured values exactly, since the last frame ran past 2π and
					// left a small offset.
					localPosition = this.transform.localPosition;
					localPosition.x = this.originalPosition;
					this.transform.localPosition = localPosition;
					eulerAngles = this.transform.eulerAngles;
					eulerAngles.z = this.originalTilt;
					this.transform.eulerAngles = eulerAngles;
				}
			}
		}
		// The camera's own up keeps the tilt set above while it turns to the target.
		this.transform.LookAt (target, this.transform.up);
		if(this.autoDisable && this.wobbleNumber <= 0) this.enabled = false;		
	}
}
