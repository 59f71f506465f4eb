/*
 * Adds no behaviour: the constructor and Start are both empty.
 */
using UnityEngine;

[System.Serializable]
public class UnlockSrc : MonoBehaviour {
	public UnlockSrc() {
		
	}
	
	public void Start () {
	}
}
