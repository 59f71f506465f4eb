/*
 * Swings the object back and forth about one chosen axis, driven by a sine of game time. Awake
 * stores the starting local pose and every OnEnable puts it back, so re-enabling starts from the
 * same pose.
 */
using UnityEngine;

[System.Serializable]
public class RotateSin : MonoBehaviour {
	public Directions direction;
	public Vector3 amount;
	public float speed;
	private Vector3 startPos;
	private Quaternion startRot;

	private float degrees = 0;
	private float rotateTime;
	private float targetDegree;
	
	public RotateSin () {
		this.direction = Directions.Y;
		this.amount = new Vector3(0f,180f,0f);
		this.speed = 1.0f;
	}
	
	public void Awake(){
		//for restarting the level
		this.startPos = this.transform.localPosition;
		this.startRot = this.transform.localRotation;
	}
	
	public void OnEnable(){
		this.transform.localPosition = this.startPos;
		this.transform.localRotation = this.startRot;
		this.rotateTime = 0.0f;
	}
	
	public void Update () {
		// Drive the current Value with Time.deltaTime
		this.rotateTime = Mathf.Sin(Time.time);
		switch(this.direction){
		case Directions.X:
			// For X and Z, speed scales the angle rather than the rate: amount.x 90 with speed 2
			// swings ±180° on the same 2π-second period.
			this.degrees = this.rotateTime * this.amount.x;
			// Sets world rotation outright, so startRot and any tilt on other axes are replaced
			// each frame.
			this.transform.rotation = Quaternion.AngleAxis(this.degrees * this.speed, Vector3.right);
			break;
		case Directions.Y:
			// Here speed scales the rate: with 180 and speed 1 the y angle swings ±180° on a
			// 2π-second period.
			float yDegrees = Mathf.Sin(Time.time * this.speed)*this.amount.y;
			Vector3 localEulerAngles = this.transform.localEulerAngles;
			localEulerAngles.y = yDegrees;
			this.transform.localEulerAngles = localEulerAngles;
			break;
		case Directions.Z:
			this.degrees = this.rotateTime * this.amount.z;
			this.transform.rotation = Quaternion.AngleAxis(this.degrees * this.speed, Vector3.forward);
			break;
		}
	}
}
