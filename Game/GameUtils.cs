/*
 * Unity component of coroutine helpers that tween material alpha, positions, rotations, scales,
 * light, audio volume, particle sizes and GUI alpha over a given time, plus a few static helpers.
 * Most coroutines share one loop: counter grows by Time.deltaTime after each yield, counter /
 * duration is the Lerp factor, and Unity's bool test on the target skips writes once it is
 * destroyed. The loop's last factor is below 1, so many end with a snap to the end value. They are
 * C# iterators and do nothing until started with StartCoroutine on a live component. The static
 * FadeScreen methods build a GUITexture object carrying its own GameUtils, and one of the
 * DoScreenFade coroutines on it destroys that object when done.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GameUtils : MonoBehaviour
{
	/// <summary>
	/// Tested by ShakeObject's outer loop. ShakeObject sets it true on entry and false after one
	/// pass. DisableShakeBool also clears it.
	/// </summary>
	private bool shakeBool = true;

	/// <summary>
	/// Bob phase in radians used by MoveBobLerp. It lives on the component, so it carries over
	/// between calls and is shared by bobbing coroutines running on the same component.
	/// </summary>
	private float bobTimer;

	/// <summary>
	/// Writes renderer.material, which gives this renderer its own material instance, so only this
	/// object fades. A duration of zero or less skips the loop and sets endValue at once.
	/// </summary>
	public IEnumerator FadePoly(GameObject target, float startValue, float endValue, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			float alpha = Mathf.Lerp(startValue, endValue, counter / duration);
			if (target)
			{
				Color colorAlpha = target.renderer.material.color;
				colorAlpha.a = alpha;
				target.renderer.material.color = colorAlpha;
			}
			else
			{
				// Ending here also skips the final snap below.
				yield break;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		// The last loop pass used a factor below 1, so this sets the exact end alpha.
		if (target)
		{
			Color endColor = target.renderer.material.color;
			endColor.a = endValue;
			target.renderer.material.color = endColor;
		}
	}

	/// <summary>
	/// Writes sharedMaterial, so every renderer using that material fades together. Unlike
	/// FadePoly, it keeps running for the full duration after the target is destroyed.
	/// </summary>
	public IEnumerator FadePolyShared(GameObject target, float startValue, float endValue, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			float alpha = Mathf.Lerp(startValue, endValue, counter / duration);
			if (target)
			{
				Color colorAlpha = target.renderer.sharedMaterial.color;
				colorAlpha.a = alpha;
				target.renderer.sharedMaterial.color = colorAlpha;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			Color endColor = target.renderer.sharedMaterial.color;
			endColor.a = endValue;
			target.renderer.sharedMaterial.color = endColor;
		}
	}

	/// <summary>
	/// Start and end are fixed values. Any other movement of the target is overwritten every frame.
	/// Example: duration 2 and 1 s elapsed gives a factor of 0.5, the midpoint.
	/// </summary>
	public IEnumerator MoveLerp(Transform target, Vector3 startValue, Vector3 endValue, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Vector3 newCoord = Vector3.Lerp(startValue, endValue, counter / duration);
			if (target)
			{
				target.position = newCoord;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.position = endValue;
		}
	}

	/// <summary>
	/// Same as MoveLerp, but in the parent's space through localPosition.
	/// </summary>
	public IEnumerator MoveLerpLocal(Transform target, Vector3 startValue, Vector3 endValue, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Vector3 newCoord = Vector3.Lerp(startValue, endValue, counter / duration);
			if (target)
			{
				target.localPosition = newCoord;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.localPosition = endValue;
		}
	}

	/// <summary>
	/// Same timing as MoveLerp, but the eased curve from Vector3Sinerp front-loads the motion.
	/// </summary>
	public IEnumerator MoveSinerp(Transform target, Vector3 startValue, Vector3 endValue, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Vector3 newCoord = Vector3Sinerp(startValue, endValue, counter / duration);
			if (target)
			{
				target.position = newCoord;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.position = endValue;
		}
	}

	public IEnumerator MoveSinerpLocal(Transform target, Vector3 startValue, Vector3 endValue, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Vector3 newCoord = Vector3Sinerp(startValue, endValue, counter / duration);
			if (target)
			{
				target.localPosition = newCoord;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.localPosition = endValue;
		}
	}

	/// <summary>
	/// Progress runs from 0 to 1. sin(t·π/2) eases out: t=0.5 gives about 0.707 of the
	/// distance.
	/// </summary>
	public Vector3 Vector3Sinerp(Vector3 start, Vector3 end, float progress)
	{
		// The same eased factor is used on all three axes. Mathf.Lerp clamps its factor, so a
		// negative progress stays at start.
		return new Vector3
		{
			x = Mathf.Lerp(start.x, end.x, Mathf.Sin(progress * (float)Math.PI * 0.5f)),
			y = Mathf.Lerp(start.y, end.y, Mathf.Sin(progress * (float)Math.PI * 0.5f)),
			z = Mathf.Lerp(start.z, end.z, Mathf.Sin(progress * (float)Math.PI * 0.5f))
		};
	}

	/// <summary>
	/// The endpoints are read from startPos and endPos every frame, so moving endpoints are
	/// followed. There is no null check on target and no final snap.
	/// </summary>
	public IEnumerator MoveBobLerp(Transform target, Transform startPos, Transform endPos, float duration, bool bobbing, float bobSpeed, float bobAmount, float bobMidpoint)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Vector3 newCoord = Vector3.Lerp(startPos.position, endPos.position, counter / duration);
			target.position = newCoord;
			float waveslice = 0f;
			float horizontal = target.position.x;
			float vertical = target.position.y;
			// The test uses the target's world x and y just set by the lerp. Only a position
			// exactly on the world z axis resets the phase.
			if (Mathf.Abs(horizontal) == 0f && Mathf.Abs(vertical) == 0f)
			{
				bobTimer = 0f;
			}
			else
			{
				// The sine is taken before the timer advances. Right after a reset it is 0, so
				// that frame takes the midpoint branch. The timer advances bobSpeed per frame, not
				// per second.
				waveslice = Mathf.Sin(bobTimer);
				bobTimer += bobSpeed;
				if (bobTimer > (float)Math.PI * 2f)
				{
					bobTimer -= (float)Math.PI * 2f;
				}
			}
			if (waveslice != 0f)
			{
				float translateChange = waveslice * bobAmount;
				// The weight is |x| + |y| clamped to 1. Example: x 0.3 and y 0.2 give 0.5, so the
				// offset is half of sin × bobAmount. At 1 or more the full bobAmount applies.
				float totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
				totalAxes = Mathf.Clamp(totalAxes, 0f, 1f);
				translateChange *= totalAxes;
				Vector3 localPosition = target.localPosition;
				// Local y is replaced outright, so the vertical part of the interpolated position
				// gives way to bobMidpoint plus the offset.
				localPosition.y = bobMidpoint + translateChange;
				target.localPosition = localPosition;
			}
			else
			{
				Vector3 localPosition = target.localPosition;
				localPosition.y = bobMidpoint;
				target.localPosition = localPosition;
			}
			yield return null;
			counter += Time.deltaTime;
		}
	}

	/// <summary>
	/// Both endpoint transforms are sampled each frame. The final snap copies their current world
	/// position and rotation.
	/// </summary>
	public IEnumerator MoveAndRotateLerp(Transform target, Transform startPos, Transform endPos, Transform startRot, Transform endRot, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Vector3 newCoord = Vector3.Lerp(startPos.position, endPos.position, counter / duration);
			Quaternion newRot = Quaternion.Lerp(startRot.rotation, endRot.rotation, counter / duration);
			if (target)
			{
				target.position = newCoord;
				target.rotation = newRot;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.position = endPos.position;
			target.rotation = endRot.rotation;
		}
	}

	/// <summary>
	/// This overload samples the local rotations of two transforms each frame. The Quaternion
	/// overload below uses fixed values.
	/// </summary>
	public IEnumerator RotateLerpLocal(Transform target, Transform startRot, Transform endRot, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Quaternion newRot = Quaternion.Lerp(startRot.localRotation, endRot.localRotation, counter / duration);
			if (target)
			{
				target.localRotation = newRot;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.localRotation = endRot.localRotation;
		}
	}

	public IEnumerator RotateLerpLocal(Transform target, Quaternion startRot, Quaternion endRot, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Quaternion newRot = Quaternion.Lerp(startRot, endRot, counter / duration);
			if (target)
			{
				target.localRotation = newRot;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.localRotation = endRot;
		}
	}

	public IEnumerator RotateLerp(Transform target, Transform startRot, Transform endRot, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Quaternion newRot = Quaternion.Lerp(startRot.rotation, endRot.rotation, counter / duration);
			if (target)
			{
				target.rotation = newRot;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.rotation = endRot.rotation;
		}
	}

	public IEnumerator RotateLerp(Transform target, Quaternion startRot, Quaternion endRot, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Quaternion newRot = Quaternion.Lerp(startRot, endRot, counter / duration);
			if (target)
			{
				target.rotation = newRot;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.rotation = endRot;
		}
	}

	/// <summary>
	/// Like FadePoly, it stops at the first frame the target is gone, without the final snap.
	/// </summary>
	public IEnumerator ScaleLerpLocal(Transform target, Vector3 startScale, Vector3 endScale, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			Vector3 newScale = Vector3.Lerp(startScale, endScale, counter / duration);
			if (target)
			{
				target.localScale = newScale;
			}
			else
			{
				yield break;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.localScale = endScale;
		}
	}

	/// <summary>
	/// Both legs run as separate coroutines on this component. This one finishes right after
	/// starting the return leg, so yielding on ScaleAndBack does not wait for the scale to come
	/// back.
	/// </summary>
	public IEnumerator ScaleAndBack(Transform target, Vector3 startScale, Vector3 endScale, float duration)
	{
		StartCoroutine_Auto(ScaleLerpLocal(target, startScale, endScale, duration));
		yield return new WaitForSeconds(duration);
		StartCoroutine_Auto(ScaleLerpLocal(target, endScale, startScale, duration));
	}

	/// <summary>
	/// The start scale is read once, before any null check, so target must exist when the coroutine
	/// first runs. Example: scale (1,1,1) minus (0.2,0.2,0.2) ends at (0.8,0.8,0.8).
	/// </summary>
	public IEnumerator ReduceScale(Transform target, Vector3 amount, float duration)
	{
		Vector3 startScale = target.localScale;
		Vector3 endScale = startScale - amount;
		float counter = 0f;
		while (counter < duration)
		{
			if (target)
			{
				target.localScale = Vector3.Lerp(startScale, endScale, counter / duration);
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (target)
		{
			target.localScale = endScale;
		}
	}

	/// <summary>
	/// noiseVector is changed in place each frame, so the offset is a random walk from startPos,
	/// not a fresh jitter. Example: with noiseAmount 0.05, each axis moves up to 0.05 per frame and
	/// can drift further over the duration.
	/// </summary>
	public IEnumerator ShakeObject(Transform target, bool twoD, Vector3 noiseVector, float noiseAmount, float duration)
	{
		shakeBool = true;
		Vector3 startPos = target.localPosition;
		float duratCounter = 0f;
		// The inner loop does not read shakeBool. The flag is only checked again after a full pass
		// of duration seconds.
		while (shakeBool)
		{
			duratCounter = 0f;
			while (duratCounter < duration)
			{
				if (twoD)
				{
					// Random.Range with its bounds reversed still returns a value between them,
					// here -noiseAmount to noiseAmount.
					noiseVector -= new Vector3(UnityEngine.Random.Range(noiseAmount, noiseAmount * -1f), UnityEngine.Random.Range(noiseAmount, noiseAmount * -1f), 0f);
				}
				else
				{
					noiseVector -= new Vector3(UnityEngine.Random.Range(noiseAmount, noiseAmount * -1f), UnityEngine.Random.Range(noiseAmount, noiseAmount * -1f), UnityEngine.Random.Range(noiseAmount, noiseAmount * -1f));
				}
				target.localPosition = noiseVector + startPos;
				yield return null;
				duratCounter += Time.deltaTime;
			}
			shakeBool = false;
		}
		duratCounter = 0f;
		// Eases back toward startPos over half a second with a growing factor. There is no snap
		// afterward, so the last write uses a factor below 1.
		while (duratCounter < 0.5f)
		{
			target.localPosition = Vector3.Lerp(target.localPosition, startPos, duratCounter / 0.5f);
			yield return null;
			duratCounter += Time.deltaTime;
		}
	}

	/// <summary>
	/// Clears the flag that ShakeObject's outer loop tests.
	/// </summary>
	public void DisableShakeBool()
	{
		shakeBool = false;
	}

	/// <summary>
	/// There is no final write, so the light keeps the values from the last factor below 1.
	/// </summary>
	public IEnumerator LightFade(Light target, Color startColor, float startIntensity, Color endColor, float endIntensity, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			float intensity = Mathf.Lerp(startIntensity, endIntensity, counter / duration);
			if (target)
			{
				target.intensity = intensity;
				target.color = Color.Lerp(startColor, endColor, counter / duration);
			}
			yield return null;
			counter += Time.deltaTime;
		}
	}

	public IEnumerator FadeAudioClip(AudioSource target, float startValue, float endValue, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			float volume = Mathf.Lerp(startValue, endValue, counter / duration);
			if (target)
			{
				target.volume = volume;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		// Like the writes inside the loop, this last one is skipped once the target is gone.
		if (target)
		{
			target.volume = endValue;
		}
	}

	/// <summary>
	/// Copies world position and rotation only. Scale is left alone.
	/// </summary>
	public void MatchTransform(Transform targetObj, Transform matchObj)
	{
		targetObj.position = matchObj.position;
		targetObj.rotation = matchObj.rotation;
	}

	public void MatchTransformOffset(Transform sourceObj, Transform matchObj, Vector3 offset)
	{
		// The offset is added along world axes and is not rotated by matchObj.
		sourceObj.position = new Vector3(matchObj.position.x + offset.x, matchObj.position.y + offset.y, matchObj.position.z + offset.z);
	}

	/// <summary>
	/// A guiText is preferred over a guiTexture. With neither, the coroutine still waits out the
	/// duration without writing. guiTarget itself must not be destroyed mid-fade.
	/// </summary>
	public IEnumerator FadeGUIElements(GUIElement guiTarget, float startValue, float endValue, float duration)
	{
		float counter = 0f;
		while (counter < duration)
		{
			float alpha = Mathf.Lerp(startValue, endValue, counter / duration);
			if (guiTarget.guiText)
			{
				Color guiColor = guiTarget.guiText.material.color;
				guiColor.a = alpha;
				guiTarget.guiText.material.color = guiColor;
			}
			else if (guiTarget.guiTexture)
			{
				Color guiColor = guiTarget.guiTexture.color;
				guiColor.a = alpha;
				guiTarget.guiTexture.color = guiColor;
			}
			yield return null;
			counter += Time.deltaTime;
		}
	}

	/// <summary>
	/// Goes through HSBColor so that only brightness changes and hue and saturation stay. Example:
	/// b 0.8 with amount 0.3 ends at 0.5.
	/// </summary>
	public IEnumerator ReduceBrightness(Renderer targetRenderer, float amount, float duration)
	{
		HSBColor colorHSBA = HSBColor.FromColor(targetRenderer.material.color);
		HSBColor startHSB = colorHSBA;
		float endBrightness = startHSB.b - amount;
		float counter = 0f;
		while (counter < duration)
		{
			colorHSBA.b = Mathf.Lerp(startHSB.b, endBrightness, counter / duration);
			targetRenderer.material.color = HSBColor.ToColor(colorHSBA);
			yield return null;
			counter += Time.deltaTime;
		}
		colorHSBA.b = endBrightness;
		targetRenderer.sharedMaterial.color = HSBColor.ToColor(colorHSBA);
	}

	public void SetBrightness(Renderer targetRenderer, float newBrightness)
	{
		HSBColor colorHSBA = HSBColor.FromColor(targetRenderer.material.color);
		colorHSBA.b = newBrightness;
		targetRenderer.material.color = HSBColor.ToColor(colorHSBA);
	}

	/// <summary>
	/// Random.value lies in [0,1], and rounding gives 0 or 1 (0.5 rounds to the even 0). Example: 3
	/// comes back as -3 or 3.
	/// </summary>
	public float GetRandomSign(float srcFloat)
	{
		float upDown = UnityEngine.Random.value;
		upDown = Mathf.RoundToInt(upDown);
		switch ((int)upDown)
		{
		case 0:
			return srcFloat * -1f;
		case 1:
			return srcFloat;
		default:
			return 0f;
		}
	}

	/// <summary>
	/// Each energy is assigned only when it differs from the current value.
	/// </summary>
	public void SetParticleEnergies(ParticleEmitter emitter, float newMinEnergy, float newMaxEnergy)
	{
		if (emitter.minEnergy != newMinEnergy)
		{
			emitter.minEnergy = newMinEnergy;
		}
		if (emitter.maxEnergy != newMaxEnergy)
		{
			emitter.maxEnergy = newMaxEnergy;
		}
	}

	public IEnumerator LerpParticleMinSize(ParticleEmitter emitter, float startValue, float endValue, float duration)
	{
		// Sets the start size before the first yield, so the emitter shows it at once.
		if (emitter)
		{
			emitter.minSize = startValue;
		}
		float counter = 0f;
		while (counter < duration)
		{
			float size = Mathf.Lerp(startValue, endValue, counter / duration);
			if (emitter)
			{
				emitter.minSize = size;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (emitter)
		{
			emitter.minSize = endValue;
		}
	}

	public IEnumerator LerpParticleMaxSize(ParticleEmitter emitter, float startValue, float endValue, float duration)
	{
		if (emitter)
		{
			emitter.maxSize = startValue;
		}
		float counter = 0f;
		while (counter < duration)
		{
			float size = Mathf.Lerp(startValue, endValue, counter / duration);
			if (emitter)
			{
				emitter.maxSize = size;
			}
			yield return null;
			counter += Time.deltaTime;
		}
		if (emitter)
		{
			emitter.maxSize = endValue;
		}
	}

	/// <summary>
	/// Expects a GUITexture on the same object, as the FadeScreen methods add. DontDestroyOnLoad
	/// keeps the overlay alive through scene loads. Alpha rises over fadeLength, holds at 1 for a
	/// frame, falls, and then the object is removed.
	/// </summary>
	public IEnumerator DoScreenFade(float fadeLength, bool destroyTexture)
	{
		DontDestroyOnLoad(gameObject);
		Color guiColor = guiTexture.color;
		guiColor.a = 0f;
		guiTexture.color = guiColor;
		float fadeCounter = 0f;
		while (fadeCounter < fadeLength)
		{
			// The counter grows before the alpha is worked out, and InverseLerp clamps. Example:
			// fadeLength 1 with 0.25 s frames gives 0.25, 0.5, 0.75, 1.
			fadeCounter += Time.deltaTime;
			float lowerToHigher = Mathf.InverseLerp(0f, fadeLength, fadeCounter);
			guiColor = guiTexture.color;
			guiColor.a = lowerToHigher;
			guiTexture.color = guiColor;
			yield return null;
		}
		guiColor = guiTexture.color;
		guiColor.a = 1f;
		guiTexture.color = guiColor;
		yield return null;
		fadeCounter = 0f;
		while (fadeCounter < fadeLength)
		{
			fadeCounter += Time.deltaTime;
			float higherToLower = Mathf.InverseLerp(fadeLength, 0f, fadeCounter);
			guiColor = guiTexture.color;
			guiColor.a = higherToLower;
			guiTexture.color = guiColor;
			yield return null;
		}
		guiColor = guiTexture.color;
		guiColor.a = 0f;
		guiTexture.color = guiColor;
		yield return null;
		// Unity defers object destruction to the end of the frame, so guiTexture is still
		// reachable on the next line.
		Destroy(gameObject);
		if (destroyTexture)
		{
			Destroy(guiTexture.texture);
		}
	}

	/// <summary>
	/// The first frame jumps to an alpha near 1 whatever the texture held before. Unlike
	/// DoScreenFade, it does not call DontDestroyOnLoad.
	/// </summary>
	public IEnumerator DoScreenFadeOut(float fadeLength, bool destroyTexture)
	{
		float fadeCounter = 0f;
		Color guiColor;
		while (fadeCounter < fadeLength)
		{
			fadeCounter += Time.deltaTime;
			float higherToLower = Mathf.InverseLerp(fadeLength, 0f, fadeCounter);
			guiColor = guiTexture.color;
			guiColor.a = higherToLower;
			guiTexture.color = guiColor;
			yield return null;
		}
		guiColor = guiTexture.color;
		guiColor.a = 0f;
		guiTexture.color = guiColor;
		yield return null;
		Destroy(gameObject);
		if (destroyTexture)
		{
			Destroy(guiTexture.texture);
		}
	}

	/// <summary>
	/// Alpha rises from near 0 toward 1 over fadeLength. Then it is set to 0 for one frame before
	/// the object and texture are destroyed.
	/// </summary>
	public IEnumerator DoScreenFadeIn(float fadeLength, bool destroyTexture)
	{
		float fadeCounter = 0f;
		Color guiColor;
		while (fadeCounter < fadeLength)
		{
			fadeCounter += Time.deltaTime;
			float lowerToHigher = Mathf.InverseLerp(0f, fadeLength, fadeCounter);
			guiColor = guiTexture.color;
			guiColor.a = lowerToHigher;
			guiTexture.color = guiColor;
			yield return null;
		}
		guiColor = guiTexture.color;
		guiColor.a = 0f;
		guiTexture.color = guiColor;
		yield return null;
		Destroy(gameObject);
		if (destroyTexture)
		{
			Destroy(guiTexture.texture);
		}
	}

	public static void FadeScreenInOut(Color fadeColor, float fadeLength, int fadeLayer)
	{
		// A 1×1 texture filled with fadeColor. Apply uploads the pixel so the GUITexture shows it.
		Texture2D fadeTexture = new Texture2D(1, 1);
		fadeTexture.SetPixel(0, 0, fadeColor);
		fadeTexture.Apply();
		GameObject fadeObject = new GameObject("FadeInOut");
		fadeObject.layer = fadeLayer;
		fadeObject.AddComponent(typeof(GameUtils));
		fadeObject.AddComponent(typeof(GUITexture));
		// x and y of 0.5 place the GUITexture at the screen centre.
		fadeObject.transform.position = new Vector3(0.5f, 0.5f, 1000f);
		fadeObject.guiTexture.texture = fadeTexture;
		UnityEngine.Object.DontDestroyOnLoad(fadeTexture);
		// Calls DoScreenFade by name through the UnityScript runtime on the new object's own
		// GameUtils, with fadeLength and true. The texture is therefore destroyed when the fade
		// ends.
		UnityRuntimeServices.Invoke(fadeObject.GetComponent(typeof(GameUtils)), "DoScreenFade", new object[2] { fadeLength, true }, typeof(MonoBehaviour));
	}

	public static void FadeScreenOut(Color fadeColor, float fadeLength, int fadeLayer)
	{
		Texture2D fadeTexture = new Texture2D(1, 1);
		fadeTexture.SetPixel(0, 0, fadeColor);
		fadeTexture.Apply();
		GameObject fadeObject = new GameObject("FadeOut");
		fadeObject.layer = fadeLayer;
		fadeObject.AddComponent(typeof(GameUtils));
		fadeObject.AddComponent(typeof(GUITexture));
		fadeObject.transform.position = new Vector3(0.5f, 0.5f, 1000f);
		fadeObject.guiTexture.texture = fadeTexture;
		UnityRuntimeServices.Invoke(fadeObject.GetComponent(typeof(GameUtils)), "DoScreenFadeOut", new object[2] { fadeLength, true }, typeof(MonoBehaviour));
	}

	public static void FadeScreenIn(Color fadeColor, float fadeLength, int fadeLayer)
	{
		Texture2D fadeTexture = new Texture2D(1, 1);
		fadeTexture.SetPixel(0, 0, fadeColor);
		fadeTexture.Apply();
		GameObject fadeObject = new GameObject("FadeIn");
		fadeObject.layer = fadeLayer;
		fadeObject.AddComponent(typeof(GameUtils));
		fadeObject.AddComponent(typeof(GUITexture));
		fadeObject.transform.position = new Vector3(0.5f, 0.5f, 1000f);
		fadeObject.guiTexture.texture = fadeTexture;
		UnityRuntimeServices.Invoke(fadeObject.GetComponent(typeof(GameUtils)), "DoScreenFadeIn", new object[2] { fadeLength, true }, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Fields are truncated, not rounded. Example: 3725.9 gives hours 1, minutes 125.9 / 60 → 2 and
	/// seconds 5.9 → 5, so "01:02.05". Hours above 99 take more digits.
	/// </summary>
	public static string GetTimeString(float t)
	{
		int hours = (int)(t / 3600f);
		int minutes = (int)(t % 3600f / 60f);
		int seconds = (int)(t % 60f);
		return hours.ToString("00") + ":" + minutes.ToString("00") + "." + seconds.ToString("00");
	}

	/// <summary>
	/// Example: 3725.9 gives "01:02".
	/// </summary>
	public static string GetTimeStringHrs(float t)
	{
		int hours = (int)(t / 3600f);
		int minutes = (int)(t % 3600f / 60f);
		return hours.ToString("00") + ":" + minutes.ToString("00");
	}

	public static string GetTimeStringMs(float t)
	{
		// Two decimals in the current culture's format. Example: 3.5 gives "3.50".
		return t.ToString("f2");
	}
}
