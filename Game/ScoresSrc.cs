using UnityEngine;
using UnityScript.Lang;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class ScoresSrc : MonoBehaviour {
	public string addScoreURL;
	public string displayTopScoresURL;
	private string getOnlineScoresResults;
	public float getOnlineScoresCutoff = 30.0f; // get scores once per 30 secs
	
	private float currentGetOnlineScoresTime;
	private float prevGetOnlineScoresTime;				
	private bool isPosting = false;
	private bool isGetting = false;
	private string key;
	
	private float remainingTime = 0.0f;
	private bool isWWWError = false; // currently does not affect internet connection status
	
	public void Start(){
		this.addScoreURL = Globals.netMgr.GetBaseTransactionURL() + Globals.netMgr.GetAddScorePHP();
		this.displayTopScoresURL = Globals.netMgr.GetBaseTransactionURL() + Globals.netMgr.GetDisplayTopScoresPHP();
		this.key = Globals.trackingMgr.GetSalt();
	}
	
	public void OnEnable(){
		// to force client to get new global ladder on first load (not every time they start game activity)
		this.prevGetOnlineScoresTime = this.getOnlineScoresCutoff*-1;
	
		this.isWWWError = false;
		this.isPosting = false;
		this.isGetting = false;
	}
	
	public void Update(){
		this.currentGetOnlineScoresTime = Time.realtimeSinceStartup;
		// Polls the board at most once per cutoff of real (unscaled) time, so pausing via
		// timeScale does not stop the countdown. Skipped while a get is in flight or the scores
		// tab is not shown.
		if((this.currentGetOnlineScoresTime > (this.prevGetOnlineScoresTime + this.getOnlineScoresCutoff)) 
			&& (!this.isGetting)
			&& (GUIMgr.guiScoresSrc.GetToolBarInt() == 1) // only client side toolbar button 1 has active scoreboard
		){
			// Stamp before starting the coroutine so the next frames do not launch a second fetch
			// before isGetting is set.
			this.prevGetOnlineScoresTime = Time.realtimeSinceStartup;
			StartCoroutine(GetTopOnlineScores());
		}
	}
	
	public float GetCurrentGetOnlineScoresTimeRemaining(){
		// Can go negative once the cutoff has passed but no fetch started, e.g. when the scores
		// tab is closed.
		this.remainingTime = (this.prevGetOnlineScoresTime+this.getOnlineScoresCutoff) - this.currentGetOnlineScoresTime;
		return this.remainingTime;
	}
	
	public void SetPrevGetOnlineScoresTimeToCurrent(){
		// Zero rather than the current time: with realtimeSinceStartup already past the cutoff,
		// the next Update fetches at once.
		this.prevGetOnlineScoresTime = 0.0f; // will allow get on update loop next round
	}
	
	// Remember to use StartCoroutine when calling this function!
	public IEnumerator PostScoreOnline(string name, string score){
		// A second call while a post is in flight is dropped silently rather than queued.
		if(!this.isPosting) {
			// Each post starts with no error, so the flag reports this post and not an earlier one.
			this.isWWWError = false;
			string hash;
			string post_url;
			WWW hs_post;
			
			// only post online if in game, not in menus or coming attract screen
			if(SceneMgr.gameplaySrc.GetIsPaused()){
				// In this branch the request gets at most four half-second real-time waits (about
				// 2 s). If it has not finished by then the result is not checked and isPosting is
				// cleared anyway.
				this.isPosting = true;
				
				// hash for basic confirmation against cheaters
				hash = EncryptorDecryptor.Md5Sum(name + score + this.key);
				post_url = this.addScoreURL + "?"+"nickname=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;

				// Post the URL to the site
				hs_post = new WWW(post_url); 
				if(!hs_post.isDone){
					yield return Globals.gameTimeMgr.StartCoroutine(Globals.gameTimeMgr.RealWait(0.5f)); 
				}
				if(!hs_post.isDone){
					yield return Globals.gameTimeMgr.StartCoroutine(Globals.gameTimeMgr.RealWait(0.5f)); 
				}
				if(!hs_post.isDone){
					yield return Globals.gameTimeMgr.StartCoroutine(Globals.gameTimeMgr.RealWait(0.5f)); 
				}
				if(!hs_post.isDone){
					yield return Globals.gameTimeMgr.StartCoroutine(Globals.gameTimeMgr.RealWait(0.5f)); 
				}
				if(hs_post.isDone){
					if(hs_post.error != null){
						this.isWWWError = true;
					}
				}				
				this.isPosting = false;
			}
			// post online even if in menus or coming attract screen
			else{
				// Here the coroutine waits for the request to finish, with no time limit.
				this.isPosting = true;
				hash = EncryptorDecryptor.Md5Sum(name + score + this.key);
				post_url = this.addScoreURL + "?"+"nickname=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;
				hs_post = new WWW(post_url);
				yield return hs_post; // Wait until the download is done
				if(hs_post.error != null){
					this.isWWWError = true;
				}
				this.isPosting = false;
			}
		}
	}
	
	// Remember to use StartCoroutine when calling this function!
	public IEnumerator GetTopOnlineScores(){
		// only post online if in game, not in menus or coming attract screen
		WWW hs_get;
		
		// Sets isGetting before any yield so Update cannot start a parallel fetch.
		if(SceneMgr.gameplaySrc.GetIsPaused()){
			this.isGetting = true;
			// Same bounded wait of about 2 s as the paused post; an unfinished request leaves the
			// board unchanged.
			if(!this.isPosting) {
				hs_get = new WWW(displayTopScoresURL);
				if(!hs_get.isDone){
					yield return Globals.gameTimeMgr.StartCoroutine(Globals.gameTimeMgr.RealWait(0.5f)); 
				}
				if(!hs_get.isDone){
					yield return Globals.gameTimeMgr.StartCoroutine(Globals.gameTimeMgr.RealWait(0.5f)); 
				}
				if(!hs_get.isDone){
					yield return Globals.gameTimeMgr.StartCoroutine(Globals.gameTimeMgr.RealWait(0.5f)); 
				}
				if(!hs_get.isDone){
					yield return Globals.gameTimeMgr.StartCoroutine(Globals.gameTimeMgr.RealWait(0.5f)); 
				}
				if(hs_get.isDone){
					if(hs_get.error != null){
						this.isWWWError = true;
						this.isGetting = false;;
					}
					else {
						this.getOnlineScoresResults = hs_get.data;
						this.FormatAndSetOnlineScores(this.getOnlineScoresResults);
						this.isGetting = false;
					}
				}
				this.isGetting = false;
			}
			else{
				// Waits for a running post so the fetched board can include the score just sent.
				while(this.isPosting){
					yield return null;// do nothing
				}
				hs_get = new WWW(displayTopScoresURL);
				yield return hs_get; // Wait until the download is done
				// Errors here leave the old board in place and do not set isWWWError.
				if(hs_get.error != null){
					// note, on web player you will get this error whether or not a web response was found--this
					// occurs whenever trying to get a scoreboard via http when the server does not return a crossdomain file to allow access
				}
				else {
					this.getOnlineScoresResults = hs_get.data;
					this.FormatAndSetOnlineScores(this.getOnlineScoresResults);
				}
				this.isGetting = false;
			}
		}
		// get online even if in menus without the toolbar button highscores open, or coming attract screen
		else{
			this.isGetting = true;
		
			while(this.isPosting){
				yield return null;// do nothing
			}
			hs_get = new WWW(displayTopScoresURL);
			yield return hs_get; // Wait until the download is done
			if(hs_get.error != null){
				// note, on web player you will get this error whether or not a web response was found--this
				// occurs whenever trying to get a scoreboard via http when the server does not return a crossdomain file to allow access
			}
			else {
				this.getOnlineScoresResults = hs_get.data;
				this.FormatAndSetOnlineScores(this.getOnlineScoresResults);
			}
			this.isGetting = false;					
		}
	}
	
	public bool GetIsWWWError(){
		return this.isWWWError;
	}
	
	public void FormatAndSetOnlineScores(string newOnlineScores){
		Array thisArr = this.ArraySplit2D(newOnlineScores, "\n", "\t");
		GUIMgr.guiScoresSrc.SetOnlineScoresArr(thisArr);
	}
	
	// does not create a 2d array, but creates a 1d array containing 1d arrays, to make it easier to work with
	public Array ArraySplit2D(object sIn, object sRow, object sCol){
		string[] sp = sIn.ToString().Split(sRow.ToString()[0]);
		if(sp == null) return null;
		int count=sp.Length;
		Array a = new Array(new object[]{count});
		for(int i=0;i<count;i++) a[i] = sp[i].Split(sCol.ToString()[0]);
		return a;
	}
}
