using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameTimeMgr : MonoBehaviour 
{

	public float startFixedDeltaTime 	= 0.02f;
	public float startTimeScale 		= 1;

	private static float realDeltaTime;
	
	private float startupTime 			= 0;
	private bool  isSlowTime 			= false;
	private int   timeScaleFade 		= 0;
	

	private static bool gamePaused = false;
	
    private static float lastFrameCalled = 0;
    private static float lastTimeSinceStartup = 0.0f;
    private static float currentDeltaTime = 0.0f;
	
	
	
	public void Start () 
	{
		Time.fixedDeltaTime = startFixedDeltaTime;
		Time.timeScale 		= startTimeScale;
		
		gamePaused 			= false;
		
		startupTime 		= Time.realtimeSinceStartup;
		
		
	}
	
	
	
	public void Update () 
	{

	}

	
	
	
	
		
	// Pause or resume the Game
	public void UserInput(bool pauseKeyPressed) 
	{
		
		
		// Acts only when the key is pressed; each press flips between paused and resumed.
		if(pauseKeyPressed)
			if(!gamePaused)
				PauseGame(true);
		   else
				PauseGame(false);
		
	}
	
	
	// Pause or resume the Game
	public void PauseGame(bool state)
	{
		switch(state)
		{
				case true:
				
				gamePaused 		= true;
												
				// Scale fades to 0.001 instead of 0, so the game is slowed almost to a stop rather
				// than frozen.
				StartCoroutine(TimeScale(1,0.001f,0.3f));
				SetFixedDeltaTime(0.002f);
					
				break;
				
				case false:

				SetFixedDeltaTime(0.02f);
				StartCoroutine(TimeScale(0.001f,1,0.07f));
											
				gamePaused 		= false;
				
				break;
		}
		
		
	}
	
	
	//Smooth Change FixesDeltaTime from a to b with speed t in the Time Scala of real time
	
	public IEnumerator FixedDeltaTimeScale(float startScale, float endScale, float scaleSpeed)
	{		
		for(var i = 0.0f; i < scaleSpeed; i += GetRealDeltaTime())
		{
			Time.fixedDeltaTime = Mathf.Lerp(startScale, endScale, i / scaleSpeed);
			yield return null;
		}
		
		if(endScale == 1)
			Time.fixedDeltaTime = 1;
		
		if(endScale <= 0.01f)
			Time.fixedDeltaTime = endScale;

		
		yield return null;
	}
	
	public void PauseGameTime()
	{		
		
		
	}
		
	// Smooth Change Timecale from a to b with speed t 
	public IEnumerator TimeScale(float startScale, float endScale,  float scaleSpeed)
	{
		// Steps by real time so the fade still runs while timeScale is near zero; a scaled delta
		// would stall the loop during a pause. A fade started later takes over, and this one
		// stops where it is, so a quick pause and resume ends on the resume's scale.
		int fade = ++timeScaleFade;
		for(var i = 0.0f; i < scaleSpeed && fade == timeScaleFade; i += GetRealDeltaTime())
	    {
	        Time.timeScale = Mathf.Lerp(startScale, endScale, i / scaleSpeed);
	        yield return null;
	    }


        // The loop stops short of a lerp factor of 1, so the end value is set exactly here.
        if(fade == timeScaleFade) Time.timeScale = endScale;


		yield return null;
	}
	

	
	// Get the time since startup in real time
	public float TimeSinceStart ()
	{
		return  Time.realtimeSinceStartup;
	}
	
	//Get the frame delta time in real time
    public static float GetRealDeltaTime()
    {
        if ((lastFrameCalled != Time.frameCount))
        {
            // Real time elapsed since the last frame that called this, averaged over the frames in
            // between. Example: 0.05 s over 2 frames gives 0.025. Only the first call in a frame
            // measures; later calls that frame return the same value, so several coroutines can
            // share it.
            currentDeltaTime = (Time.realtimeSinceStartup - lastTimeSinceStartup) / (Time.frameCount - lastFrameCalled);
            lastFrameCalled = Time.frameCount;
            lastTimeSinceStartup = Time.realtimeSinceStartup;
        }

        return currentDeltaTime;
    }


	
	
	//Wait sec. in Real Time
	public IEnumerator RealWait(float duration) 
	{
        // Counts real time, so the wait ends on schedule during slow motion or pause.
        for(float t = 0; t < duration; t += GetRealDeltaTime())
        {
            yield return null;
        }

		yield return null;
	}
	
	// Set FixedDeltaTime
	public void SetFixedDeltaTime(float newFixedDeltaTime) 
	{
		Time.fixedDeltaTime = newFixedDeltaTime;       
	}
	
	// Do the Slow / Fast Time
	
	public void DoSlowTime(bool state)
	{
		// Repeating a request for the current state does nothing, so no extra fade starts.
		if(isSlowTime != state)
		{
			isSlowTime = state;
			
			switch(state)
			{
					case true:
					StartCoroutine(TimeScale(1,0.3f,0.01f));
					SetFixedDeltaTime(0.001f);
					
				break;
					
					case false:
					StartCoroutine(TimeScale(0.3f,1,0.25f));
					SetFixedDeltaTime(0.02f);
					
				break;
			}
	
		}
		
	}
	
	public bool GetIsSlowTime()
	{
		return isSlowTime;
	}
	
	

}
