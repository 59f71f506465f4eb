/*
 * Swings the object along one local axis as a sine of game time around a stored start position.
 * Awake records the start pose and OnEnable restores it while doIt is set, so re-enabling resets
 * the object; SetStartTransform re-anchors it to another transform plus an offset. While doIt is
 * false Update leaves the object where it is, and OnDrawGizmos draws a yellow box sized from
 * distance.
 */
using UnityEngine;

[System.Serializable]
public class TransformPingPong : MonoBehaviour {

	public Vector3 speed;
	public Vector3 distance;
	public Directions direction;
	public bool doIt;
	
	private Vector3 startPos;
	private Quaternion startRot;
	
	public TransformPingPong () {
		this.speed = new Vector3(0.5f,0.5f,0.5f);
		this.distance = new Vector3(1f,1f,1f);
		this.direction = Directions.X;
		this.doIt = true; 
	}
	
	public void Awake(){
		//for restarting the level
		this.startPos = this.transform.localPosition;
		this.startRot = this.transform.localRotation;
	}
	
	public void OnEnable(){
		//for restarting the level
		if(this.doIt){
			this.transform.localPosition = this.startPos;
			this.transform.localRotation = this.startRot;
		}
	}
	
	public void Update () {
		if(this.doIt){
			switch(this.direction){
			case Directions.X:
				// Phase comes from Time.time, not from enabling; with speed 0.5 and distance 1, x
				// swings within start ±1 over about 12.6 s.
				float xPos = this.startPos.x + Mathf.Sin(Time.time*speed.x)*this.distance.x;
				Vector3 vecX = this.transform.localPosition;
				vecX.x = xPos;
				this.transform.localPosition = vecX;
				break;
			case Directions.Y:
				float yPos = this.startPos.y + Mathf.Sin(Time.time*speed.y)*this.distance.y;
				Vector3 vecY = this.transform.localPosition;
				vecY.y = yPos;
				this.transform.localPosition = vecY;
				break;
			case Directions.Z:
				float zPos = this.startPos.z + Mathf.Sin(Time.time*speed.z)*this.distance.z;
				Vector3 vecZ = this.transform.localPosition;
				vecZ.z = zPos;
				this.transform.localPosition = vecZ;
				break;
			}
		}
	}
	
	public void SetDoIt(bool state){
		switch(state){
		case true:
			if(this.doIt != state) this.doIt = state;
			break;
		case false:
			if(this.doIt != state) this.doIt = state;
			break;
		}
	}
	
	public void SetStartTransform(Transform matchTR, Vector3 offset){
		this.startPos = matchTR.localPosition + offset;
		// The rotation is only applied at the next OnEnable; Update uses only the position.
		this.startRot = matchTR.localRotation;
	}
	
	public void OnDrawGizmos(){
		Vector3 viewer = Vector3.zero;

		switch(this.direction){
		case Directions.X:
			viewer = new Vector3(this.distance.x*2.0f, this.distance.y*0.5f, this.distance.z*4.0f);
			break;
		case Directions.Y:
			viewer = new Vector3(this.distance.x*4.0f, this.distance.y*2.0f+0.5f, this.distance.z*4.0f);
			break;
		case Directions.Z:
			viewer = new Vector3(this.distance.x*4.0f, this.distance.y*0.5f, this.distance.z*2.0f+4.0f);
			break;
		}
		
		Gizmos.color = Color.yellow;
		// TransformDirection turns the box size by the object's rotation but not its scale.
		Gizmos.DrawWireCube(this.transform.position,this.transform.TransformDirection(viewer));
	}
}
