using UnityEngine;

[System.Serializable]
public class CamFollow : MonoBehaviour {
	public Transform target;
	public float distance;
	public float height;
	public float heightDamping;
	public float rotationDamping;
	
	private Vector3 trPos;
	private Vector3 targetPos;
	
	public CamFollow () {
		
		this.distance = 10.0f;
		this.height = 5.0f;
		this.heightDamping = 2.0f;
		this.rotationDamping = 3.0f;
	}

	public void FixedUpdate(){
		if(!target) return;
		
		trPos = this.transform.position;
		targetPos = target.position;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = targetPos.y + this.height;
		
		float currentRotationAngle = this.transform.eulerAngles.y;
		float currentHeight = trPos.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping*Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, this.heightDamping*Time.deltaTime);

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		float tmpTargetX = targetPos.x;
		Vector3 tmpTransform = this.transform.position;
		tmpTransform.x = tmpTargetX;
		this.transform.position = tmpTransform;
		float tmpTargetZ = targetPos.z;
		Vector3 tmpTransformZ = this.transform.position;
		tmpTransformZ.z = tmpTargetZ;
		this.transform.position = tmpTransformZ;
	
		this.transform.position -= currentRotation * Vector3.forward * this.distance;
		// Set the height of the camera
		var tmpCurrentHeight = currentHeight;
		float tmpTransformY = this.transform.position.y;
		Vector3 tmpTransformCurrentHeight = this.transform.position;
		tmpTransformY = tmpCurrentHeight;
		tmpTransformCurrentHeight.y = tmpTransformY;
		this.transform.position = tmpTransformCurrentHeight;
		
		// Always look at the target
		this.transform.LookAt (target);
	}

	public void SetNewTarget(Transform newTarget){
		if(this.target != newTarget)
			this.target = newTarget;
	}
}
