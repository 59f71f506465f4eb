using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Picks the server bases for streamed content, licensing and buy-now from inspector enums, and
/// hands out the script names that are appended to them.
/// </summary>
[System.Serializable]
public class NetMgr : MonoBehaviour
{
	public StreamingSource streamingSource = StreamingSource.Local; // This allows for rapid iteration during Testing and Debugging which would otherwise need new files uploaded for every hurdle, it also reduces file size for Android and IPhone builds (they should be "Local" in production) (also allows for diff DesktopPlayer res)
	public TransactionSource transactionSource = TransactionSource.ZenraVel; // This allows for expanded/restricted target audience
	public BuyNowSource buyNowSource = BuyNowSource.ZenraVel; // This allows for extra buy now link pointing to local server
	
	public string verifyPHP = "mbb1_VerifyRegCode.php";
	public string addScorePHP = "mbb1_AddScore.php";
	public string displayTopScoresPHP = "mbb1_DisplayTopScores.php";
	public string versionCheckPHP = "mbb1_VersionCheck.php";
	
	/// <summary>
	/// Returned by GetNetworkActivityTimeOut; this class itself never enforces it.
	/// </summary>
	private float networkActivityTimeOut = 20.0f; // in seconds
	
	private string baseStreamingURL = string.Empty; // leave blank
	private string baseTransactionURL = string.Empty;
	private string buyNowURL = string.Empty;
	private string moreInfoURL = "http://www.studio.example/mbb";
	
	public void Start()
	{
		// Local has no case here, so the base stays empty and content paths resolve without a host
		// prefix.
		switch( streamingSource )
		{
			case StreamingSource.Jalvanex:
				baseStreamingURL = "http://192.168.0.6/~Jalvanex/";
				break;
			case StreamingSource.Intranet:
				baseStreamingURL = "http://192.168.0.2/Jalvanex/Public/game_content/streaming/";
				break;
			case StreamingSource.ZenraVel:
				baseStreamingURL = "http://www.studio.example/mbb/game_content/streaming/";
				break;
		}
		
		// Sources without a case leave the transaction base empty.
		switch( transactionSource )
		{
			case TransactionSource.Jalvanex:
				baseTransactionURL = "http://192.168.0.6/~Jalvanex/";
				break;
			case TransactionSource.Intranet:
				baseTransactionURL = "http://192.168.0.2/Jalvanex/Public/mbb/";
				break;
			case TransactionSource.ZenraVel:
				baseTransactionURL = "http://www.studio.example/security/license/";
				break;
		}
		
		// Sources without a case leave buyNowURL empty.
		switch( buyNowSource )
		{
			case BuyNowSource.ZenraVel:
				buyNowURL = "http://www.studio.example/mbb/index.html#BuyNow"; // Note: only for use when nh.html is uploaded to linker path (not supported yet)
					// Note: If we do a direct link to download page: Android and IPhone OSs need URLs and only official Apps can remain on those platforms.
				break;
			case BuyNowSource.Intranet:
				buyNowURL = "http://192.168.2.2/~Jalvanex/RW_Working/mbb/index.html#BuyNow";
				break;
		}
	}
	
	public string GetBaseStreamingURL()
	{
		return baseStreamingURL;
	}
	
	public string GetBaseTransactionURL()
	{
		return baseTransactionURL;
	}
	
	public string GetBuyNowURL() // added from HTML linker
	{
		return buyNowURL;
	}
	
	public string GetMoreInfoURL() // added from HTML linker
	{
		return moreInfoURL;
	}
	
	public string GetVerifyPHP()
	{
		return verifyPHP;
	}
	
	public string GetVersionCheckPHP()
	{
		return versionCheckPHP;
	}
	
	public string GetAddScorePHP()
	{
		return addScorePHP;
	}
	
	public string GetDisplayTopScoresPHP()
	{
		return displayTopScoresPHP;
	}
	
	// binds with StreamingMgr for Streamed Scene hurdling (note: BD path does NOT yet have a streamed scene)
	public IEnumerator NetLoadLevel(int levelIndex)
	{
		// Called before the load so the global objects outlive the scene change.
		Globals.instance.DoDontDestroy();
		
		// Waits one frame at a time until the level is streamed in. There is no timeout, so a
		// level that never arrives keeps this coroutine waiting forever.
		while(!Application.CanStreamedLevelBeLoaded(levelIndex))
		{
			yield return null;
		}

		if(Application.CanStreamedLevelBeLoaded(levelIndex))
		{
			Application.LoadLevel(levelIndex);
		}
	}
	
	// binds with StreamingMgr for Streamed Scene hurdling (if asset is on local machine: isDone set immediately) (note: BD path does NOT yet have a streamed scene)
	public bool IsLevelDownloaded(int level)
	{
		return Application.CanStreamedLevelBeLoaded(level);
	}
	
	public float GetNetworkActivityTimeOut()
	{
		return networkActivityTimeOut;
	}
	
} // END CLASS
