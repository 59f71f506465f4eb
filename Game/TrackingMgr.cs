/*
 * Tracks demo and licensed play time, and checks and stores registration data. Update counts demo
 * time against demoTimeMax for unlicensed players, and for licensed players recomputes a
 * per-session play-time limit that pauses play and changes the GUI state once it runs out.
 * VerifyRegInfo asks a server to confirm an email and registration code, and on success stores a
 * hash from SmokeHashAllNightLong. VerifyLicenseOnStartUp later recomputes that hash and drops the
 * license if it differs. The text in dearMrCrackerHackerGuy is the salt for every hash here, and
 * its length is the key passed to EncryptorDecryptor. The file also supplies a daily-rollover
 * check and random path and level picks.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class TrackingMgr : MonoBehaviour
{
	/// <summary>
	/// Scaled by 60 in Awake, so the default 3600 becomes 216000 before any comparison with the
	/// stored overall demo time.
	/// </summary>
	public float demoTimeMax = 3600;
	public bool resetDemoTime = false;
	/// <summary>
	/// Returned by GetSalt and used for its length as an encryption key; any change to the text
	/// changes every hash computed from it, so values stored earlier no longer match.
	/// </summary>
	public string dearMrCrackerHackerGuy = "Hello, if you can read this, it means you're interested in hacking this game. I know you are probably smarter than me and will be successful in your attempts, but I'm writing to you here to ask you to reconsider your effort. You see, I'm not a wealthy person and I make most of my income from sales of my games. No Ferrari's here! I'm not some big faceless corporation, I am just a guy who tries to make fun games for a living. You may not care about all that, everyone makes their bed afterall, but I'm also a guy who is about to start a family. You see, as of this writing, my wife is pregnant and if I don't sell copies of this game, I won't be able to take care of her and the baby. It is that simple; I'm not going to attempt to mislead or out-smart you, just give you the honest truth. I already know you can crack this game, because it's pretty easy to do; not challenging AT ALL. So please consider this, by cracking this game, you will make it hard for me to support my family; you'll put our lives at risk. If this message touches you at all, please reconsider what you are about to do and choose NOT to crack this game. If you'd rather not pay the full price, it's easy! Just send me an email at pricing@gamestudio.example and tell me what price you think the game is worth. I'm sure we can come to agreeable terms, no questions asked! Thank you in advance for doing the right thing. And if you read this and still decide to crack the game, well I believe Karma is a real thing... best wishes to you and yours!";
	private RuntimePlatform currentPlatform;
	private bool demoTimeExpired = false;
	private float upTimeSession;
	private float demoTimeSession;
	private float currentLevelTime;
	private bool validRegInfo;
	private int verificationResult;
	/// <summary>
	/// Seconds left in a licensed session once Update starts recomputing it;
	/// SetCurrentPlayTimeLimitSession seeds it from the preference and uses 0 when that preference
	/// is not positive.
	/// </summary>
	private int playTimeLimitSession;
	private bool isPlaying = false;
	private int currentLicense;
	private int currentGameplayLevel = 0;
	
	public void Awake()
	{
		demoTimeMax *= 60;
	}
	
	public void Start()
	{
		SetCurrentPlayTimeLimitSession();
		if ( resetDemoTime )
		{
			Globals.instance.StartCoroutine( Globals.instance.SetDemoTimeOverallPref() );
		}
		currentLicense = Globals.instance.GetLicensePref();
	}
	
	public void Update()
	{
		// Only unlicensed players (license 0) are measured against the demo limit, and not while
		// the game is quitting.
		if ( currentLicense == 0 && !Globals.instance.GetIsQuitting() )
		{
			demoTimeSession = Time.time;
			// The demoTimeExpired flag ensures expiry is triggered once, not every frame.
			if ( Globals.instance.GetDemoTimeOverallPref() > demoTimeMax && !demoTimeExpired )
			{
				SetDemoTimeExpired( true );
			}
		}
		if ( isPlaying && playTimeLimitSession > 0 && currentLicense != 0 )
		{
			// Counts down from the preference in minutes, e.g. a 30-minute limit at Time.time 600
			// gives 1800 - 600 = 1200 seconds.
			playTimeLimitSession = checked( ( int )( Globals.instance.GetPlayTimeLimitPref() * 60 - Time.time ) );
		}
		else
		{
			if ( isPlaying && !(playTimeLimitSession > 0) && currentLicense != 0 )
			{
				// DoPlayTimeExpired clears isPlaying, so this branch starts it once rather than
				// every frame.
				StartCoroutine( DoPlayTimeExpired() );
			}
		}
		upTimeSession = Time.time;
	}
	
	public  int GetCurrentPlayTimeLimit()
	{
		return playTimeLimitSession;
	}
	
	public  void SetCurrentPlayTimeLimitSession()
	{
		if ( Globals.instance.GetPlayTimeLimitPref() > 0 )
		{
			playTimeLimitSession = Globals.instance.GetPlayTimeLimitPref();
		}
		else
		{
			playTimeLimitSession = 0;
		}
	}
	
	public  void SetIsPlaying( bool state )
	{
		if ( isPlaying!=state )
		{
			isPlaying = state;
		}
	}
	
	public  void ResetPlayTimeLimitSession()
	{
		playTimeLimitSession = Globals.instance.GetPlayTimeLimitPref();
	}
	
	public  IEnumerator DoPlayTimeExpired()
	{
		isPlaying = false;
		SceneMgr.gameplaySrc.DoPauseUnPause();
		// Waits half a second through the game time manager's RealWait before switching the GUI to
		// state 12.
		yield return Globals.gameTimeMgr.StartCoroutine( Globals.gameTimeMgr.RealWait( 0.5f ) );
		Globals.guiMgr.SetGuiState( 12 );
	}
	
	public  float GetDemoTimeSession()
	{
		return demoTimeSession;
	}
	
	public  float GetDemoTimeRemaining()
	{
		// Clamped to the range 0 to demoTimeMax, so overrun time reads as zero rather than
		// negative.
		float demoTimeRemaining = demoTimeMax - Globals.instance.GetDemoTimeOverallPref();
		demoTimeRemaining = Mathf.Clamp( demoTimeRemaining, 0, demoTimeMax );
		return demoTimeRemaining;
	}
	
	public  String GetDemoTimeRemainingInMin()
	{
		float demoTimeRemaining = demoTimeMax - Globals.instance.GetDemoTimeOverallPref();
		demoTimeRemaining = Mathf.Clamp( demoTimeRemaining, 0, demoTimeMax );
		// Shows minutes within the current hour and seconds, e.g. 125 seconds left gives "02.05".
		int minutes = checked( ( int )( demoTimeRemaining % 3600 / 60 ) );
		int seconds = checked( ( int )( demoTimeRemaining % 60 ) );
		return RuntimeServices.op_Addition( RuntimeServices.op_Addition( minutes.ToString( "00" ), "." ), seconds.ToString( "00" ) );
	}
	
	public  bool GetDemoTimeExpired()
	{
		return demoTimeExpired;
	}
	
	/// <summary>
	/// Only true has an effect; the flag is never cleared here. A scene in state 3 is pause-toggled
	/// before the scene moves to state 8 and the overall demo time is saved.
	/// </summary>
	public  void SetDemoTimeExpired( bool state )
	{
		bool x = true;
		if ( state == x )
		{
			demoTimeExpired = true;
			if ( RuntimeServices.EqualityOperator( Globals.sceneMgr.GetSceneState(), 3 ) )
			{
				SceneMgr.gameplaySrc.DoPauseUnPause();
			}
			Globals.sceneMgr.SetSceneState( 8 );
			Globals.instance.StartCoroutine( Globals.instance.SetDemoTimeOverallPref() );
		}
	}
	
	public  float GetUpTimeSession()
	{
		return upTimeSession;
	}
	
	public  bool GetResetDemoTime()
	{
		return resetDemoTime;
	}
	
	/// <summary>
	/// Sends the email, code and an MD5 of email plus code plus salt to the server. The reply is
	/// compared with MD5 of a digit plus salt: 1 registers and stores the license, 0 or 3 set those
	/// result codes and license 0, and anything else counts as 0.
	/// </summary>
	public  IEnumerator VerifyRegInfo( String userEmail, String userRegCode )
	{
		WWWForm form = new WWWForm();
		String postURL = RuntimeServices.op_Addition( Globals.netMgr.GetBaseTransactionURL(), Globals.netMgr.GetVerifyPHP() );
		String normalHash = EncryptorDecryptor.Md5Sum( RuntimeServices.op_Addition( RuntimeServices.op_Addition( userEmail, userRegCode ), GetSalt() ) );
		String serverResponse = null;
		form.AddField( "method", "verify" );
		form.AddField( "userEmail", userEmail );
		form.AddField( "userRegCode", userRegCode );
		form.AddField( "hash", normalHash );
		WWW www = new WWW( postURL, form );
		yield return www;
		serverResponse = www.data;
		if ( www.error!=null )
		{
			// An unresolved host gives result -1, any other request error gives 2; neither path
			// changes the stored license.
			if ( www.error.IndexOf( "Couldn't resolve host" ) != -1 )
			{
				verificationResult = -1;
			}
			else
			{
				verificationResult = 2;
			}
		}
		else
		{
			// A null reply leaves validRegInfo and verificationResult as they were.
			if ( serverResponse!=null )
			{
				if ( serverResponse == EncryptorDecryptor.Md5Sum( 1 + GetSalt() ) )
				{
					validRegInfo = true;
					verificationResult = 1;
					Globals.instance.StartCoroutine( Globals.instance.SetUserEmailPref( userEmail ) );
					Globals.instance.StartCoroutine( Globals.instance.SetUserRegCodePref( userRegCode ) );
					SmokeHashAllNightLong( true );
					Globals.instance.StartCoroutine( Globals.instance.SetLicensePref( 1 ) );
				}
				else
				{
					if ( serverResponse == EncryptorDecryptor.Md5Sum( 0 + GetSalt() ) )
					{
						validRegInfo = false;
						verificationResult = 0;
						Globals.instance.StartCoroutine( Globals.instance.SetLicensePref( 0 ) );
					}
					else
					{
						if ( serverResponse == EncryptorDecryptor.Md5Sum( 3 + GetSalt() ) )
						{
							validRegInfo = false;
							verificationResult = 3;
							Globals.instance.StartCoroutine( Globals.instance.SetLicensePref( 0 ) );
						}
						else
						{
							validRegInfo = false;
							verificationResult = 0;
							Globals.instance.StartCoroutine( Globals.instance.SetLicensePref( 0 ) );
						}
					}
				}
			}
		}
	}
	
	public  int GetVerificationResult()
	{
		return verificationResult;
	}
	
	public  bool GetValidRegInfo()
	{
		return validRegInfo;
	}
	
	public  String GetSalt()
	{
		return dearMrCrackerHackerGuy;
	}
	
	/// <summary>
	/// Both branches encrypt the stored registration code twice followed by the GetBowl value,
	/// keyed by the salt length. Passing true also saves the result as the registration hash, while
	/// false only returns it for comparison; the false branch sets the key before reading the
	/// inputs.
	/// </summary>
	public  String SmokeHashAllNightLong( bool state )
	{
		bool y = true;
		String dirtyWork1 = null;
		String dirtyWork2 = null;
		String dirtyWork3 = null;
		String returnValue = null;
		int currentSaltLength = default(int);
		if ( state == y )
		{
			dirtyWork1 = Globals.instance.GetUserRegCodePref();
			dirtyWork2 = Globals.instance.GetUserRegCodePref();
			dirtyWork3 = Globals.instance.GetBowl();
			currentSaltLength = GetSalt().Length;
			EncryptorDecryptor.SetKey( currentSaltLength );
			String doTheFinalHash = EncryptorDecryptor.EncryptDecrypt( RuntimeServices.op_Addition( RuntimeServices.op_Addition( dirtyWork1, dirtyWork2 ), dirtyWork3 ) );
			returnValue = doTheFinalHash;
			Globals.instance.StartCoroutine( Globals.instance.SetUserRegHashPref( returnValue ) );
		}
		else
		{
			if ( state==false )
			{
				currentSaltLength = GetSalt().Length;
				EncryptorDecryptor.SetKey( currentSaltLength );
				dirtyWork1 = Globals.instance.GetUserRegCodePref();
				dirtyWork2 = Globals.instance.GetUserRegCodePref();
				dirtyWork3 = Globals.instance.GetBowl();
				String doTheFinalHash = EncryptorDecryptor.EncryptDecrypt( RuntimeServices.op_Addition( RuntimeServices.op_Addition( dirtyWork1, dirtyWork2 ), dirtyWork3 ) );
				returnValue = doTheFinalHash;
			}
		}
		return returnValue;
	}
	
	public  void VerifyLicenseOnStartUp()
	{
		// When a license override of 1 is active the stored license is not checked at all.
		if ( Globals.instance.GetOverrideCurrentLicense() )
		{
			if ( Globals.instance.GetCurrentLicenseOverride() == 1 )
			{
				return;
			}
		}
		if ( Globals.instance.GetLicensePref() == 1 )
		{
			// A stored license of 1 is reset to 0 if the hash, code or email is empty, or if
			// recomputing the hash gives a different value.
			if ( Globals.instance.GetUserRegHashPref()==string.Empty || Globals.instance.GetUserRegCodePref()==string.Empty || Globals.instance.GetUserEmailPref()==string.Empty )
			{
				Globals.instance.StartCoroutine( Globals.instance.SetLicensePref( 0 ) );
			}
			else
			{
				if ( SmokeHashAllNightLong( false ) != Globals.instance.GetUserRegHashPref() )
				{
					Globals.instance.StartCoroutine( Globals.instance.SetLicensePref( 0 ) );
				}
			}
		}
	}
	
	/// <summary>
	/// Returns a hash string when isHashing is true, otherwise the stored bounce count as a boxed
	/// int. The hashed text is the count times a quarter of the salt length, followed by the salt,
	/// so a factor of 2 and a count of 5 hash "10" plus the salt. When verifying, a count whose
	/// stored hash does not match, or an empty stored hash, reads as 0.
	/// </summary>
	public  object DoMaxBouncyCountOverallHash( bool isHashing, int maxBounceCountOverallInt )
	{
		bool x = true;
		String hashToBe = null;
		int currentCount = default(int);
		String currentHash = null;
		String resultHash = null;
		object returnValue = default(object);
		if ( isHashing == x )
		{
			hashToBe = null;
			hashToBe = EncryptorDecryptor.Md5Sum( RuntimeServices.op_Addition( ( maxBounceCountOverallInt * ( GetSalt().Length * 0.25f ) ).ToString(), GetSalt() ) );
			returnValue = hashToBe;
		}
		else
		{
			if ( isHashing==false )
			{
				currentCount = Globals.instance.GetMaxBounceCountOverallPref();
				currentHash = Globals.instance.GetMaxBounceCountOverallHashPref();
				resultHash = EncryptorDecryptor.Md5Sum( RuntimeServices.op_Addition( ( currentCount * ( GetSalt().Length * 0.25f ) ).ToString(), GetSalt() ) );
				if ( currentHash!=resultHash )
				{
					currentCount = 0;
				}
				else
				{
					if ( currentHash==string.Empty )
					{
						currentCount = 0;
					}
				}
				returnValue = currentCount;
			}
		}
		return returnValue;
	}
	
	public  void SetCurrentGameplayLevel( int newCurrentLevel )
	{
		if ( currentGameplayLevel != newCurrentLevel )
		{
			currentGameplayLevel = newCurrentLevel;
		}
	}
	
	public  int GetCurrentGameplayLevel()
	{
		return currentGameplayLevel;
	}
	
	public  bool GetHasDayPassed()
	{
		bool hasDayPassed = false;
		// The stamp is day, hour and minute packed as ddHHmm, e.g. the 15th at 14:30 is 151430.
		int timeSinceDailyPick = int.Parse( DateTime.Now.ToString( "ddHHmm" ) );
		// A stamp later in the month than now was taken in an earlier month: the day rolled over.
		if ( timeSinceDailyPick > checked( Globals.instance.GetDailyLevelDayPref() + 10000 ) || timeSinceDailyPick < Globals.instance.GetDailyLevelDayPref() )
		{
			hasDayPassed = true;
		}
		else
		{
			hasDayPassed = false;
		}
		return hasDayPassed;
	}
	
	public  int GetRandomPath()
	{
		// The integer overload of Range excludes its upper bound, so this returns 1 or 2.
		int newRandomValue = UnityEngine.Random.Range( 1, 3 );
		return newRandomValue;
	}
	
	public  int GetRandomLevel( int randomPath )
	{
		int newRandomValue = 0;
		int pathLength = 0;
		pathLength = Globals.scoreMgr.GetPathLength( randomPath );
		// Picks an index from 0 to pathLength - 1; a path length of zero makes Range return 0.
		newRandomValue = UnityEngine.Random.Range( 0, pathLength );
		return newRandomValue;
	}
}
