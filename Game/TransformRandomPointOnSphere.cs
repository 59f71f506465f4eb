/*
 * Moves a separate target object toward random points around this object, choosing a new point
 * once the target gets within distanceThreshold of the current one. Start picks the first point.
 * Each Update then gets a velocity toward it from Seek, and Locomotion turns and moves the target.
 * The target field must be assigned.
 */
using UnityEngine;

[System.Serializable]
public class TransformRandomPointOnSphere : MonoBehaviour {

public GameObject target;
	
public float wanderRadius = 10.0F;
public float maxSpeed = 5.0F;
public float rotationSpeed = 10.0F;
public float distanceThreshold = 2.0F;
	
private Vector3 newTarget;
private Vector3 newTargetPos;

	public void Start()
	{
			newTargetPos = GetNewTarget();
	}
		
	public void Update() 
	{
		float distToTargetPos = Vector3.Distance(newTargetPos, target.transform.position);
		
		if (distToTargetPos < distanceThreshold)
		{
			newTargetPos = GetNewTarget();
		}
		Vector3 steering = Seek(target.transform.position, newTargetPos, maxSpeed);
		Locomotion(steering);
	}
	
	public Vector3 GetNewTarget()
	{
		// The point is measured from this object's position at call time, so later points follow
		// this object if it moves.
		newTarget = transform.position + Random.onUnitSphere * wanderRadius;
		
		return newTarget;
	}
	
	public Vector3 Seek(Vector3 position, Vector3 newTarget, float maxSpeed)
	{
		Vector3 velocity = newTarget - position;
		Vector3 speed = velocity.normalized * maxSpeed;
		return speed;
	}
	
	public int Locomotion(Vector3 velocity)
	{
		Quaternion direction = Quaternion.LookRotation(velocity.normalized);
		
		// Slerp limits its fraction to the 0 to 1 range. With rotationSpeed 10 and a 0.02 second
		// frame, the target turns 20% of the way each frame.
		float rotationDelta = Mathf.Min(rotationSpeed * Time.deltaTime, 10);
		
		target.transform.rotation = Quaternion.Slerp(target.transform.rotation, direction, rotationDelta);  
		// The target moves along its own forward axis rather than along the velocity, so it curves
		// toward the point while it turns.
		target.transform.position += target.transform.TransformDirection(Vector3.forward) * velocity.magnitude * Time.deltaTime;
		
		return 0;
	}
	
	public void OnDrawGizmosSelected() =>	 
	    Gizmos.DrawIcon (newTarget, "Light Gizmo.tiff");
	
	public void OnDrawGizmos() {   
		Gizmos.color = Color.yellow;
		float alphaValue = 0.25F;
		Color altGizmoAlpha = Gizmos.color;
		altGizmoAlpha.a = alphaValue;
		Gizmos.color = altGizmoAlpha;
		// The translucent sphere shows the radius within which new points are chosen.
		Gizmos.DrawSphere(transform.position, wanderRadius);    
	}
}
