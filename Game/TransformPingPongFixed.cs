/*
 * Swings this object back and forth along one local axis, using the sine of game time around a
 * stored start position. Awake records the start position and rotation. OnEnable snaps the object
 * back to that pose while doIt is set. SetStartTransform can move that anchor. FixedUpdate
 * rewrites only the chosen axis, so the other two keep whatever values they already have.
 */
using UnityEngine;

[System.Serializable]
public class TransformPingPongFixed : MonoBehaviour {

public Vector3 speed = new Vector3(0.5F, 0.5F, 0.5F);
public Vector3 distance = new Vector3(1.0F, 1.0F, 1.0F);
public FixedDirections direction = FixedDirections.X;
public bool doIt = true;

private Vector3 startPos;
private Quaternion startRot;
	
	public void Awake()
	{
		startPos = transform.localPosition;
		startRot = transform.localRotation;
	}
	
	public void OnEnable()
	{
		if (doIt)
		{
			// Restoring the anchor here means a re-enabled object starts from its rest pose. The
			// phase still follows Time.time, so motion does not restart at zero.
			transform.localPosition = startPos;
			transform.localRotation = startRot;
		}
	}

	public void FixedUpdate()
	{
		if (doIt)
		{
			switch (direction)
			{
			case FixedDirections.X:
				// With speed.x 0.5 and distance.x 1, x swings between startPos.x-1 and
				// startPos.x+1. A full cycle takes 2π/0.5, about 12.6 seconds.
				float xPos = startPos.x + (Mathf.Sin(Time.time * speed.x) * distance.x);
				Vector3 vecX = transform.localPosition;
				vecX.x = xPos;
				transform.localPosition = vecX;
				break;
				
			case FixedDirections.Y:
				float yPos = startPos.y + (Mathf.Sin(Time.time * speed.y) * distance.y);
				Vector3 vecY = transform.localPosition;
				vecY.y = yPos;
				transform.localPosition = vecY;
				break;
				
			case FixedDirections.Z:
				float zPos = startPos.z + (Mathf.Sin(Time.time * speed.z) * distance.z);
				Vector3 vecZ = transform.localPosition;
				vecZ.z = zPos;
				transform.localPosition = vecZ;
				break;
			}
		}
	}
	
	public void SetDoIt(bool state)
	{
		switch (state)
		{
		case true:
			if (doIt != state) doIt = state;
			break;
		case false:
			if (doIt != state) doIt = state;
			break;
		}
	}
	
	public void SetStartTransform(Transform matchTR, Vector3 offset)
	{
		// The offset is added to the matched transform's local position. The next FixedUpdate
		// oscillates around the new anchor, but the rotation is applied only on the next OnEnable.
		startPos = matchTR.localPosition + offset;
		startRot = matchTR.localRotation;
	}
	
	public void OnDrawGizmos()
	{
		Vector3 sphereOffset = Vector3.zero;
		switch (direction)
		{
		case FixedDirections.X:
			sphereOffset = new Vector3(distance.x * 2.0F, distance.y * 0.5F, distance.z * 4.0F);
			break;
			
		case FixedDirections.Y:
			sphereOffset = new Vector3(distance.x * 4.0F, distance.y * 2.0F + 0.5F, distance.z * 4.0F);
			break;

		case FixedDirections.Z:
			sphereOffset = new Vector3(distance.x * 4.0F, distance.y * 0.5F, distance.z * 2.0F + 4.0F);
			break;
		}
		
		Gizmos.color = Color.yellow;	
		// The box size is the per-direction offset turned from local into world direction by the
		// object's rotation.
		Gizmos.DrawWireCube(transform.position, transform.TransformDirection(sphereOffset));
	}	
}
