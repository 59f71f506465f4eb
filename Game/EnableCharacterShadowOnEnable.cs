/*
 * Each time this object is enabled, looks up its CharacterShadowPlus and turns it on after
 * enableCamAfterDelay seconds (0.1 by default) via a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnableCharacterShadowOnEnable : MonoBehaviour
{
	public float enableCamAfterDelay;
	
	private CharacterShadowPlus characterShadowPlus;
	
	public EnableCharacterShadowOnEnable ()
	{
		enableCamAfterDelay = 0.1f;
	}

	public void OnEnable () 
	{
		characterShadowPlus = (CharacterShadowPlus) GetComponent(typeof(CharacterShadowPlus));
		StartCoroutine_Auto(DelayEnable());
	}
	
	public IEnumerator DelayEnable ()
	{
		yield return new WaitForSeconds(enableCamAfterDelay);
		// Requires a CharacterShadowPlus on the same GameObject.
		characterShadowPlus.SetEnable(true);
	}
	
	public void Main () {
	}
}
