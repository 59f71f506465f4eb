/*
 * Holds inspector-assigned level textures and materials and hands out materials by name through a
 * static instance. Awake stores the scene's object of this type in instance, and other code can
 * then call GetLevelMaterial with one of the field names as a string.
 */
using System;
using UnityEngine;

[Serializable]
public class DebugLevelEditUtils : MonoBehaviour
{
	public Texture movingPadTexture;
	public Texture dblJumpPadTexture;
	public Texture sinkPadTexture;
	public Texture anglePadTexture;
	public Material anglePadMat;
	public Material dblJumpPadMat;
	public Material exitMat;
	public Material exitParticlesMat;
	public Material exitStageMat;
	public Material floorMat1;
	public Material floorMat2;
	public Material jumpPadMat1;
	public Material jumpPadMat2;
	public Material jumpPadMovingMat1;
	public Material jumpPadMovingMat2;
	public Material playerMat;
	public Material sinkPadMat;
	
	/// <summary>
	/// Set in Awake from a scene-wide search; it stays null until an object of this type has run
	/// Awake.
	/// </summary>
	public static DebugLevelEditUtils instance;

	public void Awake ()
	{
		instance = (DebugLevelEditUtils) UnityEngine.Object.FindObjectOfType(typeof(DebugLevelEditUtils));
		if( instance == null)
		{
			Debug.Log("Could not locate an DebugLevelEditUtils object. You need to add exactly one DebugLevelEditUtils typed object in the scene.");
		}
	}

	/// <summary>
	/// Matching is exact and case-sensitive: "floorMat1" returns floorMat1, while "FloorMat1" falls
	/// to the default, logs with the current time to two decimals, and returns null. A matched name
	/// whose field was left unassigned also yields null.
	/// </summary>
	public Material GetLevelMaterial ( string matName  )
	{
		Material curMat = null;
		switch( matName )
		{
			case "anglePadMat":
				curMat = anglePadMat;
				break;
			case "dblJumpPadMat":
				curMat = dblJumpPadMat;
				break;
			case "exitMat":
				curMat = exitMat;
				break;
			case "exitParticlesMat":
				curMat = exitParticlesMat;
				break;
			case "exitStageMat":
				curMat = exitStageMat;
				break;
			case "floorMat1":
				curMat = floorMat1;
				break;
			case "floorMat2":
				curMat = floorMat2;
				break;
			case "jumpPadMat1":
				curMat = jumpPadMat1;
				break;
			case "jumpPadMat2":
				curMat = jumpPadMat2;
				break;
			case "jumpPadMovingMat1":
				curMat = jumpPadMovingMat1;
				break;
			case "jumpPadMovingMat2":
				curMat = jumpPadMovingMat2;
				break;
			case "playerMat":
				curMat = playerMat;
				break;
			case "sinkPadMat":
				curMat = sinkPadMat;
				break;
			default:
				Debug.Log (Time.time.ToString("f2") + ", GameplaySrc: tried to get a material name that doesn't exist!");
				break;
		}
		return curMat;
	}
	
	public void Main () {
	}
}
