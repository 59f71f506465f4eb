/*
 * Each frame, writes the streaming progress of levels 1 and 2 into this object's GUIText as
 * percentages to two decimals, e.g. progress 0.5 shows as 50.00%.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/GUI/FPS GUI Object")]
public class DspNetworkActivity : MonoBehaviour {
	
	public void Start ()
	{
		if(!guiText){
			print ("Network Debug needs a GUIText component!");
			enabled = false;
		}
	}

	public void Update ()
	{
		guiText.text = "Level 1 - Player download: " + (Application.GetStreamProgressForLevel(1) * 100).ToString("f2") + "%\n Level 2 - Levels download: " + (Application.GetStreamProgressForLevel(2) * 100).ToString("f2") + "%";
	}
	
	public void Main () {
	}
}
