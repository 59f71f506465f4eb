/*
 * Keeps high scores per path and level and tallies the current level's score. Awake loads the
 * records through ScoreDataSerializer, and each new record is saved at once. During play, callers
 * add to the bounce counters and raise the consecutive-bounce peak. GetLevelSessionScore turns
 * them into (max + bonus) × multiplier. DoEndOfLevelScoring compares that score with the stored
 * record, keeps it if higher, sets the high-score flag and waits for the overall preference
 * update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreMgr : MonoBehaviour
{
	public string scoresFilename = "mbbData"; // This filename will be appended with (".dat") extension. (ex.: hsData.dat)
	
	public int path0Length = 7;
	public int path1Length = 7;
	public int path2Length = 7;
	public int path3Length = 5;
	
	/// <summary>
	/// Replaced in Awake by whatever LoadScoresData returns.
	/// </summary>
	private ScoreDataSerializer scoreData = null;
	
	private int currentPath = (int)Paths.Path0;
	private int currentGameLevel = 0;
	
	private float bounceCountSession = 0;
	private float maxBounceCountSession = 0; // 1 per green block (local visited) / 2 per red block (global visited)
	private float bonusBounceCountSession = 0;
	
	private float consecutiveMaxBounceSession = 0;
	
	private bool isCurrentCountSessionHighScore = false;
		
	public void Awake()
	{
		scoreData = new ScoreDataSerializer();
		
		scoreData = scoreData.LoadScoresData( scoresFilename );
	}
	
	public void Start()
	{
	}

	public void SetHighScore( int path, int level, int newScore )
	{
		scoreData.SetScore( path, level, newScore );
		// Every new record is written to the file straight away.
		SaveHighScores();
	}
	
	public int GetHighScore( int path, int level )
	{
		return scoreData.GetScore( path, level );
	}
	
	public void SaveHighScores()
	{
		scoreData.SaveScoresData( scoresFilename );
	}

	public int GetPathLength( int path )
	{
		int pathLength = 0;
		
		// Any path with no case gives length 0.
		switch( path )
		{
			case (int)Paths.Path0:
				pathLength = path0Length;
				break;
			case (int)Paths.Path1:
				pathLength = path1Length;
				break;
			case (int)Paths.Path2:
				pathLength = path2Length;
				break;
			case (int)Paths.Path3:
				pathLength = path3Length;
				break;
		}
		
		return pathLength;
	}
	
	public float GetBounceCountSession() { return bounceCountSession; }
	/// <summary>
	/// Only an amount of 1 counts; other values are ignored.
	/// </summary>
	public void SetBounceCountSession( int amount ) { if(amount == 1) { bounceCountSession += 1.0f; } }
	
	public float GetMaxBounceCountSession() { return maxBounceCountSession; }
	public void SetMaxBounceCountSession( int amount )
	{
		// Adds 1 or 2; any other amount changes nothing.
		switch( amount )
		{
			case 1:
				maxBounceCountSession += 1.0f; // green block amount
				break;
			case 2:
				maxBounceCountSession += 2.0f; // red block amount
				break;
		}
	}
	public void ResetMaxBounceCountSession() { maxBounceCountSession = 0; }
	
	public float GetBonusBounceCountSession() { return bonusBounceCountSession; }
	public void SetBonusBounceCountSession( int amount )
	{
		switch( amount )
		{
			case 1:
				bonusBounceCountSession += 1.0f; // Secret Blocks
				break;
			case 2:
				bonusBounceCountSession += 2.0f; // red block amount
				break;
		}
	}
	public void ResetBonusBounceCountSession() { bonusBounceCountSession = 0; }

	public bool GetIsHighScore() { return isCurrentCountSessionHighScore; }
	
	public IEnumerator DoEndOfLevelScoring()
	{
		// These locals hide the fields of the same names, so the fields are not changed here.
		int currentPath = SceneMgr.gameplaySrc.GetCurrentPath();
		int currentGameLevel = SceneMgr.gameplaySrc.GetPrevGameLevel();
		int prevCountSessionHighScore = Globals.scoreMgr.GetHighScore( currentPath, currentGameLevel );
		
		// HighScore Checking
		//
		if( GetLevelSessionScore() > prevCountSessionHighScore )
		{
			Globals.scoreMgr.SetHighScore( currentPath, currentGameLevel, GetLevelSessionScore() );
			isCurrentCountSessionHighScore = true;
		}
		else { isCurrentCountSessionHighScore = false; }
		
		// Finishes only after the Globals coroutine completes.
		yield return Globals.instance.StartCoroutine( Globals.instance.SetMaxBounceCountOverallPref() );
	}
	
	public int GetLevelSessionScore()
	{
		// Example: max 12, bonus 3 and a streak of 15 give a multiplier of 3, so the score is 45.
		int newScore = (int)( ( GetMaxBounceCountSession() + GetBonusBounceCountSession() ) * GetConsecutiveMultiplier() );
		return newScore;
	}
	
	// consecutive maxBounce bounces as a single word with parm support for preSlope Reset (calledbydemo)
	public void SetConsecutiveMaxBounceCountSession( float newValue )
	{
		// reset
		//
		if( newValue <= ( 10 * -1 ) ) { consecutiveMaxBounceSession = 0; } // 10 beyond NEG_MAX_BOUNCE_LIMIT
		
		// increment
		//
		else if( newValue > consecutiveMaxBounceSession ) { consecutiveMaxBounceSession = newValue; }
	}
	
	public float GetConsecutiveMaxBounceCountSession() { return consecutiveMaxBounceSession; }
	
	public float GetConsecutiveMultiplier()
	{
		// Works out to floor(streak / 5) clamped to 1 through 5. A streak under 10 gives 1, 10
		// gives 2, and 25 or more gives 5.
		float workingMult = consecutiveMaxBounceSession/0.5f * 0.1f; // This allows for non-whole mult thresholds: at (maxbme+/-)0.5 mult goes from 1.1 to 1.5 (tho Mathf.FloorToInt clamps it to whole numbers)
		workingMult = Mathf.FloorToInt(workingMult);
		workingMult = Mathf.Clamp(workingMult, 1, 5);
		
		return workingMult;
	}
	
} // End Class
