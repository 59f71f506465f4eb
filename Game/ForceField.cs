/*
 * Pushes each rigidbody inside its trigger with a constant force every physics step, tracking
 * bodies through trigger enter and exit.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ForceField : MonoBehaviour {
	public Vector3 force;
	
	public System.Collections.ArrayList affects;
	
	public ForceField () {
		this.force = Vector3.up * 15.0f;
		
		this.affects = new ArrayList(0);
	}
	
	public void Awake(){
		// Made a trigger so bodies pass through and raise enter and exit events.
		this.GetComponent<Collider>().isTrigger=true;
	}
	
	public void OnTriggerEnter(Collider collider) {
		Rigidbody body = collider.attachedRigidbody;
		if(body)
			this.affects.Add(body);
	}
	
	public void OnTriggerExit(Collider collider) {
		Rigidbody body = collider.attachedRigidbody;
		if(body)
			this.affects.Remove(body);
	}
	
    public void FixedUpdate() {
        foreach(Rigidbody body in this.affects ) {
			if (body) {
				body.AddForce(this.force);
			}
		}
    }
}
