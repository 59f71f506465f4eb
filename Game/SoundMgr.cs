/*
 * Plays short interface sounds and drives a single looping music AudioSource that Start locates by
 * the "MusicPlayer" tag, so Start must have run before any music method is called. One-shot sounds
 * each get a temporary GameObject that destroys itself once its clip has played. DownloadPlayMusic
 * resolves a track by name from the preloaded clips, then from clips cached after earlier
 * downloads, then by streaming an .ogg file. It hands playback to DoMusicPlay for a fade-in.
 * Volume ducking shares isMusicVolLerping and musicVolPreLerp with OnDisable, so the volume saved
 * before ducking is restored if the component is disabled mid-duck.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SoundMgr : MonoBehaviour
{
	public AudioClip splashIntroSnd;
	public AudioClip squeakSnd;
	public AudioClip jumpASnd;
	public AudioClip jumpBSnd;
	public AudioClip whistleSnd;
	/// <summary>
	/// Relative folder placed between the streaming base URL and the track file name.
	/// </summary>
	public string musicDirUrl = "music/";
	/// <summary>
	/// Fraction of the stream that must have arrived, together with the clip reporting ready,
	/// before streamed music starts playing.
	/// </summary>
	public float musicPreload = 0.3f;
	public bool playerSoundsEnabled = true;
	public bool musicEnabled = true;
	public AudioClip[] preloadedMusicClips;
	private Transform cloneParentTR;
	private PlayerSounds playerSounds;
	private GameObject musicPlayerObj;
	private AudioSource musicPlayer;
	/// <summary>
	/// Most recent streaming request; it is kept after later tracks come from the cache, so
	/// GetMusicDownloadProgress reports the last stream.
	/// </summary>
	private WWW currentMusicURL;
	private String currentMusicTrackName;
	private String musicName;
	private float musicVolPreLerp;
	private float musicVolReduced;
	private bool isMusicVolLerping = false;
	/// <summary>
	/// Holds AudioClip objects pushed after a finished stream, and DownloadPlayMusic checks them by
	/// name on later requests.
	/// </summary>
	private UnityScript.Lang.Array downloadedMusicClips = new UnityScript.Lang.Array();
	private bool isMusicReady;
	/// <summary>
	/// Where the current clip came from: -1 none yet, 0 preloaded array, 1 download cache, 2
	/// streaming.
	/// </summary>
	private int musicInternalSource = -1;
	
	public void Awake()
	{
	}
	
	public void OnApplicationPause( bool state )
	{
	}
	
	public void Start()
	{
		// Resets global listener pause and volume so audio is audible when this manager starts.
		AudioListener.pause = false;
		AudioListener.volume = 1f;
		if ( !cloneParentTR )
		{
			cloneParentTR = Globals.cloneParentTR;
		}
		if ( !musicPlayer )
		{
			musicPlayerObj = GameObject.FindWithTag( "MusicPlayer" );
			musicPlayer = ( AudioSource )musicPlayerObj.GetComponent( typeof( AudioSource ) );
		}
	}
	
	public void OnDisable()
	{
		// A duck that is still in effect is undone by writing back the volume saved before it
		// started.
		if ( musicPlayer && isMusicVolLerping )
		{
			musicPlayer.volume = musicVolPreLerp;
			isMusicVolLerping = false;
		}
	}
	
	/// <summary>
	/// Maps a fixed set of names to clips and per-sound volumes, each parented to the main camera;
	/// an unknown name plays nothing.
	/// </summary>
	public  void PlayGuiSound( string clip )
	{
		switch ( clip )
		{
			case "splashIntro":
			{
				PlayClipAtPointCustom( splashIntroSnd, Globals.mainCam.gameObject, 1f, true );
				break;
			}
			case "squeakSnd":
			{
				PlayClipAtPointCustom( squeakSnd, Globals.mainCam.gameObject, 0.5f, true );
				break;
			}
			case "jumpASnd":
			{
				PlayClipAtPointCustom( jumpASnd, Globals.mainCam.gameObject, 0.5f, true );
				break;
			}
			case "jumpBSnd":
			{
				PlayClipAtPointCustom( jumpBSnd, Globals.mainCam.gameObject, 0.5f, true );
				break;
			}
			case "whistleSnd":
			{
				PlayClipAtPointCustom( whistleSnd, Globals.mainCam.gameObject, 0.75f, true );
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns null and creates nothing when clip is null. Volume is the requested level times the
	/// effects preference, e.g. 0.5 with a preference of 0.8 gives 0.4.
	/// </summary>
	public  AudioSource PlayClipAtPointCustom( AudioClip clip, GameObject clipPosition, float clipVolume, bool posAsParent )
	{
		AudioSource playedSource = null;
		if ( clip )
		{
			GameObject clipObject = new GameObject( "PlayClipAtPointVol" );
			clipObject.transform.position = clipPosition.transform.position;
			if ( posAsParent )
			{
				// Parenting to clipPosition makes the sound follow that object; otherwise it stays
				// fixed under the shared clone parent.
				clipObject.transform.parent = clipPosition.transform;
			}
			else
			{
				clipObject.transform.parent = cloneParentTR;
			}
			AudioSource audioSource = ( AudioSource )clipObject.AddComponent( typeof( AudioSource ) );
			audioSource.clip = clip;
			float currentEffectsVolumePref = Globals.instance.GetCurrentEffectsVolumePref();
			audioSource.volume = clipVolume * currentEffectsVolumePref;
			audioSource.Play();
			// The object is destroyed after the clip's length, so the returned AudioSource is only
			// usable until then.
			UnityEngine.Object.Destroy( clipObject, clip.length );
			playedSource = audioSource;
		}
		return playedSource;
	}
	
	public  IEnumerator DownloadPlayMusic( String newMusicName )
	{
		// Clearing the clip first makes each lookup stage below test only what this call finds.
		musicInternalSource = -1;
		musicPlayer.clip = null;
		// Music is skipped entirely at a volume preference of 0.02 or less, or when music is
		// disabled, leaving musicInternalSource at -1.
		if ( !( Globals.instance.GetCurrentMusicVolumePref() > 0.02f ) || !musicEnabled )
		{
			yield break;
		}
		musicName = newMusicName;
		currentMusicTrackName = newMusicName;
		if ( !musicPlayer.clip )
		{
			AudioClip[] clips = preloadedMusicClips;
			int clipCount = clips.Length;
			// The loop does not stop at a match, so if several clips share the name the last one
			// wins. It yields once per entry, so the search spans one frame per clip.
			for ( int i = 0; i < clipCount; i++ )
			{
				if ( clips[i].name == currentMusicTrackName )
				{
					musicPlayer.clip = clips[i];
					musicInternalSource = 0;
				}
				yield return null;
			}
		}
		if ( !musicPlayer.clip )
		{
			foreach ( object downloadedClip in downloadedMusicClips )
			{
				AudioClip cachedMusicClip = ( AudioClip )downloadedClip;
				if ( cachedMusicClip.name == currentMusicTrackName )
				{
					musicPlayer.clip = cachedMusicClip;
					musicInternalSource = 1;
				}
				yield return null;
			}
		}
		if ( !musicPlayer.clip )
		{
			// Turns a name like "Night Run" into "Night%20Run.ogg" for the request URL; the cached
			// copy gets the plain name back at the end.
			currentMusicTrackName = currentMusicTrackName.Replace( " ", "%20" ) + ".ogg";
			currentMusicURL = new WWW( Globals.netMgr.GetBaseStreamingURL() + musicDirUrl + currentMusicTrackName );
			musicPlayer.clip = currentMusicURL.audioClip;
			musicInternalSource = 2;
		}
		// Restores the untouched requested name so cache lookups on later calls match it.
		musicPlayer.clip.name = musicName;
		musicPlayer.loop = true;
		musicPlayer.volume = Globals.instance.GetCurrentMusicVolumePref();
		if ( musicInternalSource == 0 )
		{
			StartCoroutine( DoMusicPlay() );
		}
		else if ( musicInternalSource == 1 )
		{
			StartCoroutine( DoMusicPlay() );
		}
		else if ( musicInternalSource == 2 )
		{
			// Waits until the clip is ready and more than musicPreload of the file has arrived, or
			// until the download finishes, whichever comes first.
			while ( !( musicPlayer.clip.isReadyToPlay && currentMusicURL.progress > musicPreload ) && !currentMusicURL.isDone )
			{
				yield return null;
			}
			// A download that completes without a playable clip does not start playback here.
			if ( musicPlayer.clip.isReadyToPlay )
			{
				StartCoroutine( DoMusicPlay() );
			}
			while ( !currentMusicURL.isDone )
			{
				yield return null;
			}
			if ( currentMusicURL.isDone && musicInternalSource == 2 )
			{
				AudioClip savableMusicClip = musicPlayer.clip;
				// Reverses the URL encoding so the cached clip is found by the plain track name
				// next time.
				savableMusicClip.name = currentMusicTrackName = currentMusicTrackName.Replace( "%20", " " );
				savableMusicClip.name = currentMusicTrackName = currentMusicTrackName.Replace( ".ogg", string.Empty );
				downloadedMusicClips.Push( savableMusicClip );
			}
		}
	}
	
	public  IEnumerator DoMusicPlay()
	{
		// A player that is already playing is left alone, and isMusicReady is not set by this
		// call.
		if ( !musicPlayer.isPlaying )
		{
			musicPlayer.Play();
			float musicFadeInTime = 1f;
			float fadeInTimer = 0f;
			while ( fadeInTimer < musicFadeInTime )
			{
				// Fades in linearly over one second, e.g. halfway through with a preference of 0.8
				// the volume is 0.4.
				musicPlayer.volume = Mathf.Lerp( 0, Globals.instance.GetCurrentMusicVolumePref(), fadeInTimer / musicFadeInTime );
				yield return null;
				fadeInTimer += Time.deltaTime;
			}
			// Sets the exact target because the last loop step used a fraction below 1.
			musicPlayer.volume = Globals.instance.GetCurrentMusicVolumePref();
			isMusicReady = true;
		}
	}
	
	public  int GetMusicInternalSource()
	{
		return musicInternalSource;
	}
	
	public  bool GetIsMusicReady()
	{
		return isMusicReady;
	}
	
	public  AudioSource GetMusicPlayer()
	{
		return musicPlayer;
	}
	
	public  float GetMusicDownloadProgress()
	{
		float progress = 0f;
		if ( currentMusicURL != null )
		{
			progress = currentMusicURL.progress;
		}
		return progress;
	}
	
	public  String GetMusicName()
	{
		return musicName;
	}
	
	public  bool GetMusicIsPlaying()
	{
		if ( musicPlayer )
		{
			return musicPlayer.isPlaying;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Passing true halves the current volume over one second (0.8 becomes 0.4) and remembers the
	/// old level. A repeated true while ducked does nothing, and false fades back only if a duck is
	/// active.
	/// </summary>
	public  void DoQuietMusicPlayerVolume( bool state )
	{
		float volume = musicPlayer.volume;
		if ( state )
		{
			if ( isMusicVolLerping )
			{
				return;
			}
			isMusicVolLerping = true;
			musicVolPreLerp = volume;
			musicVolReduced = Mathf.Clamp01( musicPlayer.volume * 0.5f );
			StartCoroutine( DoFadeAudioSrc( musicPlayer, volume, musicVolReduced, 1f ) );
		}
		else
		{
			if ( state==false )
			{
				if ( isMusicVolLerping )
				{
					StartCoroutine( DoFadeAudioSrc( musicPlayer, musicVolReduced, musicVolPreLerp, 1f ) );
					isMusicVolLerping = false;
				}
			}
		}
	}
	
	public  IEnumerator StopMusic( float fadeOutDuration )
	{
		// With a duration of zero or less the fade is skipped and the music stops at once.
		float fadeoutTimer = 0;
		while ( fadeoutTimer < fadeOutDuration )
		{
			musicPlayer.volume = Mathf.Lerp( Globals.instance.GetCurrentMusicVolumePref(), 0, fadeoutTimer / fadeOutDuration );
			yield return null;
			fadeoutTimer += Time.deltaTime;
		}
		// Stops the named download coroutine so a pending stream does not restart playback after
		// this stop.
		StopCoroutine( "DownloadPlayMusic" );
		musicPlayer.pitch = 1;
		musicPlayer.Stop();
		isMusicReady = false;
	}
	
	/// <summary>
	/// Caches the player's sound component once; later calls keep the first value.
	/// </summary>
	public  void InitPlayerSoundMgr()
	{
		if ( !playerSounds )
		{
			playerSounds = Globals.playerMain.GetPlayerSounds();
		}
	}
	
	/// <summary>
	/// Returns null until InitPlayerSoundMgr has cached a component.
	/// </summary>
	public  PlayerSounds GetPlayerSounds()
	{
		PlayerSounds sounds = null;
		if ( playerSounds )
		{
			sounds = playerSounds;
		}
		return sounds;
	}
	
	public  bool GetPlayerSoundsEnabled()
	{
		return playerSoundsEnabled;
	}
	
	/// <summary>
	/// Linear fade over duration seconds that ends by writing fadeTo exactly.
	/// </summary>
	public  IEnumerator DoFadeAudioSrc( AudioSource audioSrcToFade, float fadeFrom, float fadeTo, float duration )
	{
		float fadeoutTimer = 0;
		while ( fadeoutTimer < duration )
		{
			audioSrcToFade.volume = Mathf.Lerp( fadeFrom, fadeTo, fadeoutTimer / duration );
			yield return null;
			fadeoutTimer += Time.deltaTime;
		}
		audioSrcToFade.volume = fadeTo;
	}
}
