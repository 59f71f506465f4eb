// Stand-ins for the third-party engine scripts the game uses but does not hold: the camera image
// effects, CharacterShadowPlus and FadeOutLineOfSight keep the values set on them (nothing is drawn);
// HSBColor, Perlin, FractalNoise and PlayerPrefsx do their real work, written here from what the
// game's code asks of them.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BlurEffect : MonoBehaviour { }
public class MotionBlur : MonoBehaviour { public float blurAmount; }
public class GrayscaleEffect : MonoBehaviour { }
public class GlowEffect : MonoBehaviour { }
public class NoiseEffect : MonoBehaviour
{
	public float grainIntensityMin = 0.1f, grainIntensityMax = 0.2f, scratchIntensityMax = 0.25f;
}
public class SepiaToneEffect : MonoBehaviour { }
public class VortexEffect : MonoBehaviour { public float angle; }
public class ContrastStretchEffect : MonoBehaviour { }

/// <summary>Projects a character's shadow; here it only keeps whether it is on.</summary>
public class CharacterShadowPlus : MonoBehaviour
{
	public bool isOn;
	public void SetEnable(bool state) => isOn = state;
	public void OnPreRender() { }
	public void OnPostRender() { }
}

/// <summary>Fades out what stands between the camera and its target; here it only keeps the target.</summary>
public class FadeOutLineOfSight : MonoBehaviour
{
	public Transform target;
}

/// <summary>A colour as hue, saturation, brightness and alpha, each from 0 to 1.</summary>
public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(float h, float s, float b, float a = 1) { this.h = h; this.s = s; this.b = b; this.a = a; }

	public static HSBColor FromColor(Color c)
	{
		float max = Math.Max(c.r, Math.Max(c.g, c.b)), min = Math.Min(c.r, Math.Min(c.g, c.b)), d = max - min;
		float h = 0;
		if (d > 0)
		{
			if (max == c.r) h = (c.g - c.b) / d + (c.g < c.b ? 6 : 0);
			else if (max == c.g) h = (c.b - c.r) / d + 2;
			else h = (c.r - c.g) / d + 4;
			h /= 6;
		}
		return new HSBColor(h, max > 0 ? d / max : 0, max, c.a);
	}

	public static Color ToColor(HSBColor hsb)
	{
		float v = Mathf.Clamp01(hsb.b), s = Mathf.Clamp01(hsb.s);
		float h = (hsb.h - (float)Math.Floor(hsb.h)) * 6;
		int i = (int)Math.Floor(h) % 6;
		float f = h - (float)Math.Floor(h), p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
		switch (i)
		{
			case 0: return new Color(v, t, p, hsb.a);
			case 1: return new Color(q, v, p, hsb.a);
			case 2: return new Color(p, v, t, hsb.a);
			case 3: return new Color(p, q, v, hsb.a);
			case 4: return new Color(t, p, v, hsb.a);
			default: return new Color(v, p, q, hsb.a);
		}
	}

	/// <summary>Goes the short way round the hue circle.</summary>
	public static HSBColor Lerp(HSBColor x, HSBColor y, float t)
	{
		t = Mathf.Clamp01(t);
		float dh = y.h - x.h;
		if (dh > 0.5f) dh -= 1; else if (dh < -0.5f) dh += 1;
		float h = x.h + dh * t;
		return new HSBColor(h - (float)Math.Floor(h), Mathf.Lerp(x.s, y.s, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
	}
}

/// <summary>Smooth gradient noise in three dimensions, from about -1 to 1.</summary>
public class Perlin
{
	static readonly int[] p = Permutation();

	static int[] Permutation()
	{
		var rng = new System.Random(0);
		var perm = new int[256];
		for (int i = 0; i < 256; i++) perm[i] = i;
		for (int i = 255; i > 0; i--) { int k = rng.Next(i + 1); (perm[i], perm[k]) = (perm[k], perm[i]); }
		var table = new int[512];
		for (int i = 0; i < 512; i++) table[i] = perm[i & 255];
		return table;
	}

	static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
	static float Grad(int hash, float x, float y, float z)
	{
		int h = hash & 15;
		float u = h < 8 ? x : y, v = h < 4 ? y : h == 12 || h == 14 ? x : z;
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
	static float Lerp(float t, float a, float b) => a + t * (b - a);

	public static float Noise(float x, float y, float z)
	{
		int X = (int)Math.Floor(x) & 255, Y = (int)Math.Floor(y) & 255, Z = (int)Math.Floor(z) & 255;
		x -= (float)Math.Floor(x); y -= (float)Math.Floor(y); z -= (float)Math.Floor(z);
		float u = Fade(x), v = Fade(y), w = Fade(z);
		int A = p[X] + Y, AA = p[A] + Z, AB = p[A + 1] + Z, B = p[X + 1] + Y, BA = p[B] + Z, BB = p[B + 1] + Z;
		return Lerp(w,
			Lerp(v, Lerp(u, Grad(p[AA], x, y, z), Grad(p[BA], x - 1, y, z)), Lerp(u, Grad(p[AB], x, y - 1, z), Grad(p[BB], x - 1, y - 1, z))),
			Lerp(v, Lerp(u, Grad(p[AA + 1], x, y, z - 1), Grad(p[BA + 1], x - 1, y, z - 1)), Lerp(u, Grad(p[AB + 1], x, y - 1, z - 1), Grad(p[BB + 1], x - 1, y - 1, z - 1))));
	}
}

/// <summary>Fractal sums of Perlin noise over several octaves.</summary>
public class FractalNoise
{
	readonly float[] exponents;
	readonly float lacunarity, octaves;

	public FractalNoise(float h, float lacunarity, float octaves)
	{
		this.lacunarity = lacunarity;
		this.octaves = octaves;
		exponents = new float[(int)octaves + 1];
		float frequency = 1;
		for (int i = 0; i < exponents.Length; i++) { exponents[i] = (float)Math.Pow(frequency, -h); frequency *= lacunarity; }
	}

	/// <summary>Each octave is weighted by the ones before it, so rough areas get rougher.</summary>
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Perlin.Noise(x, y, 0) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity; y *= lacunarity;
		int i = 1;
		for (; i < (int)octaves; i++)
		{
			if (weight > 1) weight = 1;
			float signal = (Perlin.Noise(x, y, 0) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity; y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		result += remainder * (Perlin.Noise(x, y, 0) + offset) * exponents[i];
		return result;
	}
}

/// <summary>
/// Prefs of the web player, which the page hands over a little after start: here they are kept
/// in their own file of the data folder and become loaded from the second frame on.
/// </summary>
public static class PlayerPrefsx
{
	static Dictionary<string, object> values;
	static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefsx.txt");

	public static bool loaded
	{
		get
		{
			if (values == null && Time.frameCount > 1) values = PlayerPrefs.Load(FilePath);
			return values != null;
		}
	}

	static T Get<T>(string key, T fallback) => loaded && values.TryGetValue(key, out var v) && v is T t ? t : fallback;
	static void Set(string key, object value)
	{
		if (!loaded) return;
		values[key] = value;
		PlayerPrefs.Save(FilePath, values);
	}

	public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
	public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
	public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
	public static void SetInt(string key, int value) => Set(key, value);
	public static void SetFloat(string key, float value) => Set(key, value);
	public static void SetString(string key, string value) => Set(key, value);
}
