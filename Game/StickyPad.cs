/*
 * Attaches a Player-tagged body to a pad on first contact and releases it on request. While the
 * pad is available, a collision adds a fixed joint to the player's rigidbody, makes the pad
 * kinematic, hides its collider plane and hands the pad to the global player mover.
 * DestroyFixedJoint, MoveToCenter and DoPingPong are coroutines for releasing, recentering and
 * animating the pad. Update uses lastTouchTime and the cutoff so the pad only becomes available
 * again a while after it is detached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object=UnityEngine.Object;
using System.Collections;

[Serializable]
public class StickyPad : MonoBehaviour
{
	public Transform stickyPadRenderTr;
	
	public float lastTouchTimeCutoff;
	
	public ParticleEmitter stickyParticles;
	
	public Collider colliderPlane;
	private TransformPingPongFixed transformPingPong;
	
	private Collider playerCollider;
	
	private float lastTouchTime;
	
	private bool isAvailable;
	
	private Vector3 localAttachmentPoint;
	
	private Transform attachedTransform;
	
	private bool isAttached;
	
	private Joint joint;

	public StickyPad()
	{
		lastTouchTimeCutoff = 0.25f;
		lastTouchTime = 0;
		isAvailable = true;
		localAttachmentPoint = Vector3.zero;
		isAttached = false;
	}

	public void Update()
	{
		// While attached, a touch within the cutoff marks the pad unavailable. Once detached, it
		// reopens only after the cutoff has passed: with a last touch at 3.0 s and a 0.25 s
		// cutoff, it reopens after 3.25 s.
		if ((Time.time < lastTouchTime + lastTouchTimeCutoff
			) && (isAvailable && isAttached))
		{
			isAvailable = false;
		}
		else
		{
			if ((Time.time > (lastTouchTime + lastTouchTimeCutoff
				)) && !isAttached)
			{
				isAvailable = true;
			}
		}
	}

	public void Awake()
	{
		if (!transformPingPong)
		{
			transformPingPong = (TransformPingPongFixed)GetComponent(typeof(TransformPingPongFixed));
		}
	}

	public void OnCollisionEnter( Collision col )
	{
		ContactPoint contactPoint = col.contacts[0];
		Collider otherCollider = col.collider;
		GameObject go = otherCollider.gameObject;
		string otherTag = go.tag;
		Vector3 normal = contactPoint.normal;
		// Once attached, the pad ignores further collisions until DestroyFixedJoint clears the
		// flag.
		if (isAttached)
		{
			return;
		}
		if (isAvailable && otherTag == "Player")
		{
			playerCollider = otherCollider;
            joint = (Joint)gameObject.AddComponent("FixedJoint");
            joint.connectedBody = col.rigidbody;
            // The anchor is the contact normal lifted 0.2 on y, in the pad's local space.
            joint.anchor = new Vector3(normal.x, normal.y + 0.2f, normal.z);
			if (!rigidbody.isKinematic)
			{
				rigidbody.isKinematic = true;
			}
			colliderPlane.gameObject.active = false;
			isAttached = true;
			isAvailable = false;
			lastTouchTime = Time.time;
			Globals.playerMove.StartCoroutine(Globals.playerMove.SetCurrentStickyPad(this));
			Globals.gameUtils.SetParticleEnergies(stickyParticles, 10, 10);
		}
	}

	public void OnCollisionExit( Collision col )
	{
		if (col.gameObject.tag == "Player")
		{
			lastTouchTime = Time.time;
		}
	}

	public IEnumerator DestroyFixedJoint( float delay )
	{
		if (joint)
		{
			Object.Destroy(joint, delay);
		}
		Globals.gameUtils.SetParticleEnergies(stickyParticles, 1, 1);
		if (transformPingPong)
		{
			transformPingPong.SetDoIt(false);
			Vector3 nonPiv = transformPingPong.transform.localPosition;
			nonPiv.y = 0.2f;
			transformPingPong.transform.localPosition = nonPiv;
			transformPingPong.enabled = false;
		}
		colliderPlane.gameObject.active = true;
		// isAttached stays true through this wait, so the pad cannot grab the player again. The
		// touch-time reset then keeps it unavailable for one more cutoff.
		yield return new WaitForSeconds(0.25f);
		lastTouchTime = Time.time;
		isAttached = false;
	}

	public IEnumerator MoveToCenter()
	{
		float totalTime = 0.25f;
		float time = totalTime;
		Vector3 initialAnchor = joint.anchor;
		Vector3 finalAnchor = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.2f, transform.localPosition.z);
		while (time > 0 && joint)
		{
			// The ratio falls from 1 to 0, so the anchor moves from its start to finalAnchor. The
			// loop quits early if the joint is destroyed.
			Vector3 current = Vector3.Lerp(finalAnchor, initialAnchor, (time / totalTime));
			joint.anchor = current;
			yield return null;
			time -= Time.deltaTime;
		}
		if (joint)
		{
			joint.anchor = finalAnchor;
		}
	}

	public IEnumerator DoPingPong()
	{
		if (transformPingPong)
		{
			transformPingPong.SetDoIt(true);
			yield return new WaitForSeconds(0.01f);
			transformPingPong.enabled = true;
		}
	}

	public bool GetDoesJointExist()
	{
		return isAttached;
	}

	public void Main()
	{
	}
}
