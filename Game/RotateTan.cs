using UnityEngine;

[System.Serializable]
public class RotateTan : MonoBehaviour {
	//indiv axis euler angle rotations
	public Vector3 speed;
	private Vector3 startPos;
	private Quaternion startRot;
	
	public RotateTan () {
		this.speed = new Vector3(0f,0f,0f);
	}
	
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
		this.transform.localEulerAngles += new Vector3(Mathf.Tan(Time.time)*speed.x, Mathf.Tan(Time.time*0.37f)*speed.y, Mathf.Tan(Time.time*0.13f)*speed.z) * Time.deltaTime;
	}
}
