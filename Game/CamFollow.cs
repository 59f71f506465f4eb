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
		Vector3 position = this.transform.position;
		position.x = targetPos.x;
		this.transform.position = position;
		position = this.transform.position;
		position.z = targetPos.z;
		this.transform.position = position;
	
		this.transform.position -= currentRotation * Vector3.forward * this.distance;
		// Set the height of the camera
		position = this.transform.position;
		position.y = currentHeight;
		this.transform.position = position;
		
		// Always look at the target
		this.transform.LookAt (target);
	}

	public void SetNewTarget(Transform newTarget){
		if(this.target != newTarget)
			this.target = newTarget;
	}
}
