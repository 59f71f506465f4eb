/*
 * Drifts the object around its Start world position by a smooth random offset from SmoothRandom,
 * scaled per axis by range.
 */
using UnityEngine;

[System.Serializable]
public class SmoothRandomPosition : MonoBehaviour {
	public float speed;
	public Vector3 range;
	
	private Perlin noise;
	private Vector3 trPos;
	
	public SmoothRandomPosition () {
		this.speed = 1.0f;
		this.range = new Vector3(1.0f,1.0f,1.0f);

		this.noise = new Perlin();
	}
	
	public void Start(){
		this.trPos = this.transform.position;
	}
	
	public void Update () {
		this.transform.position = this.trPos + Vector3.Scale(SmoothRandom.GetVector3(this.speed), this.range);
	}
}
