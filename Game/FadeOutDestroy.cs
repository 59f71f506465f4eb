/*
 * On enable, fades this object from startAlpha to endAlpha over fadeOutTime and, when destroyAfter
 * is set, destroys it after that same time.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeOutDestroy : MonoBehaviour
{
	public float startAlpha;
	public float endAlpha;
	public float fadeOutTime;
	public bool destroyAfter;

	public FadeOutDestroy ()
	{
		startAlpha = 0.85f;
		endAlpha = 0f;
		fadeOutTime = 0.25f;
		destroyAfter = true;
	}

	public void OnEnable ()
	{
		// Hosted on Globals.gameUtils, so the coroutine's lifetime belongs to that component
		// rather than this one.
		Globals.gameUtils.StartCoroutine_Auto(Globals.gameUtils.FadePoly(gameObject , startAlpha , endAlpha , fadeOutTime));
		if( destroyAfter )
		{
			UnityEngine.Object.Destroy(gameObject , fadeOutTime);
		}
	}
	
	public void Main () {
	}
}
