/*
 * Plain data record pairing a renderer with two material sets; needFadeOut starts true.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class FadeoutLOSInfo
{
	public Renderer renderer;
	public Material[] originalMaterials;
	public Material[] alphaMaterials;
	public bool needFadeOut;

	public FadeoutLOSInfo ()
	{
		needFadeOut = true;
	}
}
