using UnityEngine;

[System.Serializable]
public class RotateSimple : MonoBehaviour {
	//indiv axis euler angle rotations
	public Vector3 speed;
	private Vector3 startPos;
	private Quaternion startRot;
	
	public RotateSimple () {
		this.speed = new Vector3(0f,0f,0f);
	}
	
	/// <summary>
	/// Cached in Awake, so OnEnable restores the pose each time the object is re-enabled.
	/// </summary>
	public void Awake(){
		//for restarting the level
		this.startPos = this.transform.localPosition;
		this.startRot = this.transform.localRotation;
	}
	
	public void OnEnable(){
		this.transform.localPosition = this.startPos;
		this.transform.localRotation = this.startRot;
	}
	
	public void Update () {
		// Drive the current Value with Time.deltaTime
		this.transform.localEulerAngles += new Vector3(speed.x, speed.y, speed.z) * Time.deltaTime;
	}
}
