using UnityEngine;

[System.Serializable]
[AddComponentMenu("Scripts/Position/Look At")]
public class LookAt : MonoBehaviour {
	public Transform target;
	public Camera lookAtCam;

	public LookAt () {}

	// if you do not specify a target, this script will 
	// use Camera.main (your main scene camera) as target	
	public void Start(){
		// Start runs before the first Update, so Update can use lookAtCam.
		if(!lookAtCam) lookAtCam = Camera.main;
	}
	
	public void Update(){
		// Throws if there is no target and no main camera.
		if(!target) target = lookAtCam.transform;
		transform.LookAt( target );
	}
	
	// Disable this script when we're not visible
	// since it serves no function that we need to call
	// each frame when not visible, it's better to disable
	// until we need it
	public void OnBecameInvisible(){ this.enabled = false; }
	/// <summary>
	/// Relies on a renderer on the same object; without one these callbacks never fire.
	/// </summary>
	public void OnBecameVisible(){ this.enabled = true; }
}
