/*
 * Plays the player's one-shot sound effects by name and runs three looping sounds with fades.
 * PlaySound maps a string key to a clip and passes it to Globals.soundMgr.PlayClipAtPointCustom at
 * the main camera, returning the source that call gives back. LoopClip is a coroutine that starts
 * or stops the fullSize, exhaust or completed loop, using AudioSources that Start pulls from the
 * three assigned sound objects. SetFullSizeClip and DoDimFullSizeClipVol adjust the fullSize loop
 * between those calls, and a flag read in OnEnable gates all playback.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerSounds : MonoBehaviour
{
	//bounce sounds
	public AudioClip tinyBounceSnd;
	/// <summary>
	/// PlaySound indexes entries 0 to 2 directly, so this needs at least three clips.
	/// </summary>
	public AudioClip[] initBounceSnds;
	/// <summary>
	/// PlaySound indexes entries 0 to 5 directly, so this needs at least six clips.
	/// </summary>
	public AudioClip[] bounceSnds;
	
	//inflate sounds
	public AudioClip inflateSnd;
	public AudioClip deflateSnd;
	public AudioClip popSnd;
	
	//scale sounds
	public AudioClip maxScaleSnd;
	public AudioClip minScaleSnd;
	
	public AudioClip fallDownSnd;
	public AudioClip exitLevel2Snd;
	public AudioClip fallingSnd;

	//warps
	public AudioClip warp1Snd;
	public AudioClip warp2Snd;

	//fastJumps
	public AudioClip fastJumpSnd;

	//stuck
	public AudioClip stuckSnd;
	public AudioClip stuckReverseSnd;

	//leaving ground
	public AudioClip landSnd;

	//sink jumppads
	public AudioClip sinkSnd;

	//flips
	public AudioClip flipSnd;
	
	//forcefield
	public AudioClip forceFieldFinishSnd;
	
	//slowMo
	public AudioClip slowMoStartSnd;
	public AudioClip slowMoEndSnd;
	
	// Bonus
	public AudioClip bonusSnd;
	
	// Multiplier
	public AudioClip multiplierSnd;
	
	// IntraLevel
	public AudioClip intraLevelSnd;
	
	//large loop sounds
	public GameObject fullSizeSndObj;
	public GameObject exhaustSndObj;
	public GameObject completedSndObj;
	
	/// <summary>
	/// Looked up once in Start from the matching sound objects and used by LoopClip,
	/// SetFullSizeClip and DoDimFullSizeClipVol.
	/// </summary>
	private AudioSource fullSizeAudioSrc;
	private AudioSource exhaustAudioSrc;
	private AudioSource completedAudioSrc;
	
	/// <summary>
	/// Refreshed only in OnEnable, so a change to the manager's setting is seen after re-enabling;
	/// while false, PlaySound returns null and LoopClip does nothing.
	/// </summary>
	private bool playerSoundsEnabled = true;
	
	private AudioSource soundSrc;

	public void Start () 
	{
		// Each source is fetched only if still unset, by the component type name "AudioSource";
		// the three sound objects must be assigned in the inspector.
		if(!fullSizeAudioSrc)
		{
			fullSizeAudioSrc = (AudioSource) fullSizeSndObj.GetComponent("AudioSource");
		}
		if(!exhaustAudioSrc)
		{
			exhaustAudioSrc = (AudioSource) exhaustSndObj.GetComponent("AudioSource");
		}
		if(!completedAudioSrc)
		{
			completedAudioSrc = (AudioSource) completedSndObj.GetComponent("AudioSource");
		}
	}

	public void OnEnable () 
	{
		playerSoundsEnabled = Globals.soundMgr.GetPlayerSoundsEnabled();
	}

	/// <summary>
	/// Returns null when sounds are disabled or the key matches no case; keys are exact,
	/// case-sensitive strings such as "bounce3", which plays bounceSnds[3]. The number passed with
	/// each clip differs per key, from 0.1 for inflate and the initial bounces to 1 for most
	/// others.
	/// </summary>
	public AudioSource PlaySound ( string clip  )
	{

		AudioSource soundSrc = null;
		if( playerSoundsEnabled )
		{
			switch( clip )
			{
				case "tinyBounce":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(tinyBounceSnd , Globals.mainCam.gameObject , 0.25f , true);
					break;
				case "initBounce0":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(initBounceSnds[0] , Globals.mainCam.gameObject , 0.1f , true);
					break;		
				case "initBounce1":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(initBounceSnds[1] , Globals.mainCam.gameObject , 0.1f , true);
					break;
				case "initBounce2":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(initBounceSnds[2] , Globals.mainCam.gameObject , 0.1f , true);
					break;					
				case "bounce0":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(bounceSnds[0] , Globals.mainCam.gameObject , 1 , true);
					break;
				case "bounce1":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(bounceSnds[1] , Globals.mainCam.gameObject , 1 , true);
					break;
				case "bounce2":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(bounceSnds[2] , Globals.mainCam.gameObject , 1 , true);
					break;			
				case "bounce3":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(bounceSnds[3] , Globals.mainCam.gameObject , 1 , true);
					break;				
				case "bounce4":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(bounceSnds[4] , Globals.mainCam.gameObject , 1 , true);
					break;
				case "bounce5":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(bounceSnds[5] , Globals.mainCam.gameObject , 1 , true);
					break;				
				case "inflate":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(inflateSnd , Globals.mainCam.gameObject , 0.1f , true);
					break;
				case "deflate":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(deflateSnd , Globals.mainCam.gameObject , 0.5f , true);
					break;
				case "pop":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(popSnd , Globals.mainCam.gameObject , 0.75f , true);
					break;
				case "maxScale":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(maxScaleSnd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "minScale":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(minScaleSnd , Globals.mainCam.gameObject , 0.5f , true);
					break;
				case "fallDown":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(fallDownSnd , Globals.mainCam.gameObject , 0.5f , true);
					break;
				case "exitLevel2":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(exitLevel2Snd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "falling":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(fallingSnd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "warp1":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(warp1Snd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "warp2":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(warp2Snd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "fastJump":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(fastJumpSnd , Globals.mainCam.gameObject , 0.5f , true);
					break;
				case "stuck":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(stuckSnd , Globals.mainCam.gameObject , 0.25f , true);
					break;				
				case "stuckReverse":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(stuckReverseSnd , Globals.mainCam.gameObject , 0.25f , true);
					break;			
				case "land":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(landSnd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "sink":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(sinkSnd , Globals.mainCam.gameObject , 0.5f , true);
					break;
				case "flip":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(flipSnd , Globals.mainCam.gameObject , 0.75f , true);
					break;	
				case "forceFieldFinish":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(forceFieldFinishSnd , Globals.mainCam.gameObject , 0.75f , true);
					break;
				case "slowMoStart":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(slowMoStartSnd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "slowMoEnd":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(slowMoEndSnd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "bonus":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(bonusSnd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "multiplier":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(multiplierSnd , Globals.mainCam.gameObject , 1 , true);
					break;
				case "intraLevel":
					soundSrc = Globals.soundMgr.PlayClipAtPointCustom(intraLevelSnd , Globals.mainCam.gameObject , 1 , true);
					break;
			}
		}
		return soundSrc;
	}
	
	/// <summary>
	/// Must be run with StartCoroutine. For fullSize and completed, asking to start an already
	/// playing loop or stop a silent one finishes at once; unknown clip names do nothing.
	/// </summary>
	public IEnumerator LoopClip(string clip, bool state) 
	{
		if( playerSoundsEnabled )
		{
			if( clip == "fullSize" )
			{
				float dur = 1f;
				float curTime = 0f;
				float curVolume = 0f;
				float targVol;
				// The fullSize loop targets half the effects-scaled max volume unless the exit
				// condition is positive or game mode preference 0 is selected; e.g. maxVolume 0.8
				// and effects 1 give 0.4 in the halved case.
				if( SceneMgr.gameplaySrc.GetActiveExitCondition() > 0 || Globals.instance.GetCurrentGameModePref() == 0 )
				{
					targVol = fullSizeAudioSrc.maxVolume * Globals.instance.GetCurrentEffectsVolumePref();
				}
				else
				{
					targVol = fullSizeAudioSrc.maxVolume * Globals.instance.GetCurrentEffectsVolumePref() * 0.5f;
				}
				if( state && fullSizeAudioSrc.isPlaying != true )
				{
					if( fullSizeAudioSrc.loop != state )
					{
						fullSizeAudioSrc.loop = state;
					}
					fullSizeAudioSrc.Play();
					curTime = 0f;
					// Linear one-second fade-in: volume is set before each yield, so the first
					// frame is silent and at curTime 0.5 it is half of targVol; the final
					// assignment lands exactly on targVol.
					while( curTime < dur )
					{
						fullSizeAudioSrc.volume = Mathf.Lerp(curVolume , targVol , curTime / dur);
						yield return null;
						curTime += Time.deltaTime;
					}
					fullSizeAudioSrc.volume = targVol;
				}
				else if( ( !state && fullSizeAudioSrc.isPlaying ) )
				{
					curTime = 0f;
					// Fades from the freshly computed targVol rather than the source's current
					// volume, reaching 0 after a second before Stop.
					while( curTime < dur )
					{
						fullSizeAudioSrc.volume = Mathf.Lerp(targVol , curVolume , curTime / dur);
						yield return null;
						curTime += Time.deltaTime;
					}
					fullSizeAudioSrc.volume = curVolume;
					fullSizeAudioSrc.Stop();
				}
			}
			else if( clip == "exhaust" )
			{
				// Unlike the other two loops, the loop flag is set before the play/stop check, and
				// there is no fade: it starts at the effects-scaled max volume and stops at once.
				if( exhaustAudioSrc.loop != state )
				{
					exhaustAudioSrc.loop = state;
				}
				if( state && exhaustAudioSrc.isPlaying != true )
				{
					exhaustAudioSrc.volume = exhaustAudioSrc.maxVolume * Globals.instance.GetCurrentEffectsVolumePref();
					exhaustAudioSrc.Play();
				}
				else if( ( !state && exhaustAudioSrc.isPlaying ) )
				{
					exhaustAudioSrc.Stop();
				}
			}
			else if( clip == "completed" )
			{
				float dur = 0.15f;
				float curTime = 0f;
				float curVolume = 0f;
				// The 0.25 is added after scaling, so even at effects volume 0 the target is 0.25;
				// maxVolume 0.5 at effects 1 gives 0.75.
				float targVol = completedAudioSrc.maxVolume * Globals.instance.GetCurrentEffectsVolumePref() + 0.25f;
				if( state && completedAudioSrc.isPlaying != true )
				{
					if( completedAudioSrc.loop != state )
					{
						completedAudioSrc.loop = state;
					}
					completedAudioSrc.Play();
					curTime = 0f;
					while( curTime < dur )
					{
						completedAudioSrc.volume = Mathf.Lerp(curVolume , targVol , curTime / dur);
						yield return null;
						curTime += Time.deltaTime;
					}
					completedAudioSrc.volume = targVol;
				}
				else if( ( !state && completedAudioSrc.isPlaying ) )
				{
					// Fade-out stretches to two seconds, against 0.15 s for the fade-in.
					dur = 2f;
					curTime = 0f;
					while( curTime < dur )
					{
						completedAudioSrc.volume = Mathf.Lerp(targVol , curVolume , curTime / dur);
						yield return null;
						curTime += Time.deltaTime;
					}
					completedAudioSrc.volume = curVolume;
					completedAudioSrc.Stop();
				}
			}
		}
	}
	
	/// <summary>
	/// Only a different clip replaces the current one, and the new max volume is stored only then;
	/// it enters the volume the next time LoopClip computes targVol.
	/// </summary>
	public void SetFullSizeClip ( AudioClip newClip , float newMaxVol )
	{
		if( fullSizeAudioSrc.clip != newClip )
		{
			fullSizeAudioSrc.clip = newClip;
			fullSizeAudioSrc.maxVolume = newMaxVol;
		}
	}
	
	/// <summary>
	/// This scales the current volume: dimming halves it and undimming doubles it back. The effects
	/// volume is already in the loop's volume (LoopClip), so it is not applied again.
	/// </summary>
	public void DoDimFullSizeClipVol ( bool dimming )
	{
		// Because it reads the live volume, repeated dims compound: 0.8 becomes 0.4, then 0.2, and
		// one undim brings 0.2 back to 0.4. While a LoopClip fade is still running, its next frame
		// overwrites this value.
		float curVolume = fullSizeAudioSrc.volume;
		if( dimming )
		{
			fullSizeAudioSrc.volume = curVolume * 0.5f;
		}
		else
		{
			fullSizeAudioSrc.volume = curVolume * 2;
		}
	}
	
	public void Main () {
	}
}
