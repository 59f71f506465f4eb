/*
 * Counts frames and, once more than updateInterval seconds of real time have passed, writes their
 * average rate to the GUIText and starts a new interval.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class DspVarFPS : MonoBehaviour
{
	public float updateInterval;
	
	public string leadingString;
	
	private double lastInterval;
	
	private int frames;
	
	private float fps;

	public DspVarFPS ()
	{
		updateInterval = 0.5f;
		leadingString = "FPS:";
		frames = 0;
	}

	public void Start ()
	{
		if(!guiText)
		{
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
		}
		else
		{
			lastInterval = Time.realtimeSinceStartup;
			frames = 0;
		}
	}
	
	public void Update () 
	{
		frames = checked(frames + 1);
		float timeNow = Time.realtimeSinceStartup;
		// E.g. 30 frames over 0.52 s gives 57.69; invariant culture keeps the decimal point a
		// period, and the checked addition throws rather than wrapping on overflow.
		if( timeNow > lastInterval + updateInterval )
		{
			fps = (float)( frames / (timeNow - lastInterval) );
			guiText.text = leadingString + fps.ToString("f2" , CultureInfo.InvariantCulture.NumberFormat);
			frames = 0;
			lastInterval = timeNow;
		}
	}
	
	public void Main () {
	}
}
