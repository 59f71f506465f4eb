/*
 * Moves this object toward target each frame by mode: 1 snaps, 2 steps a fixed distance, 3 closes
 * a fraction of the gap; any other value leaves it still.
 */
using UnityEngine;

[System.Serializable]
public class DampenFollow : MonoBehaviour {
	public GameObject target; // target to follow
	public int mode; // 1=jump,2=move at a fixed speed,3=easing
	public float dampenAmount;
	
	private Vector3 startingDistance; 
	
	public DampenFollow () {
		this.mode = 3;
		this.dampenAmount = 0.1f;
	}
	
	public void Update(){
		if(!target) return; // no target, return
		switch(mode){
		case 1: //jump
			this.transform.position = target.transform.position;
			break;
		case 2: //speed
			Vector3 v = (target.transform.position - transform.position);
			// Snaps when closer than one step so it never overshoots.
			if(dampenAmount > Vector3.Distance(transform.position,target.transform.position)) 
				transform.position = target.transform.position;
			else transform.position = transform.position + v.normalized * dampenAmount;
			break;
		case 3: //easing
			// With 0.1, a gap of 10 shrinks to 9, then 8.1, per frame.
			transform.position = transform.position + (target.transform.position - transform.position) * dampenAmount;
			break;
		}
	}
}
