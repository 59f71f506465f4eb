// Stand-in for the engine's rendering and sound classes (UnityEngine). Nothing is drawn and nothing
// is heard: cameras, lights, materials, meshes, particles, animations and textures keep the values
// set on them; an audio source "plays" for its clip's length and each clip played is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here. Unity returns null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public Shader shader;
		public Material(string name = "Default") { this.name = name; color = Color.white; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.white;
		public void SetColor(string property, Color c) => colors[property] = c;
		internal Material Copy()
		{
			var m = new Material(name + " (Instance)") { mainTexture = mainTexture, shader = shader };
			foreach (var kv in colors) m.colors[kv.Key] = kv.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		Material shared = new Material();
		bool instanced;
		public bool enabled = true;
		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		/// <summary>Gives this renderer its own copy of the material on first use.</summary>
		public Material material
		{
			get { if (!instanced && shared != null) { shared = shared.Copy(); instanced = true; } return shared; }
			set { shared = value; instanced = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Color backgroundColor;
		public float nearClipPlane = 0.3f;
		public Camera camera => this;
		/// <summary>
		/// Only the game object's tag and active flag are checked here. Unity's Camera.main also
		/// requires the camera to be enabled.
		/// </summary>
		public static Camera main => GameObject.FindWithTag("MainCamera")?.camera;
		/// <summary>
		/// No projection is done: the viewport point is centred and moved by the transform. Field
		/// of view, aspect and depth scaling are ignored, unlike Unity.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 p) => transform.TransformPoint(new Vector3(p.x - 0.5f, p.y - 0.5f, p.z));
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public float range = 10;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		internal Func<bool> ready;
		public bool isReadyToPlay => ready == null || ready();
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		AudioClip sourceClip;
		/// <summary>A source whose clip is changed stops playing.</summary>
		public AudioClip clip { get => sourceClip; set { if (value != sourceClip) Stop(); sourceClip = value; } }
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public float maxVolume = 1;
		float endsAt = -1;
		public bool isPlaying => endsAt >= 0;

		public void Play()
		{
			if (!clip) return;
			EngineHost.Print("play: " + clip.name);
			endsAt = Time.realtimeSinceStartup + clip.length;
		}

		public void Stop() => endsAt = -1;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			if (clip) Destroy(go, clip.length);
		}

		internal static void UpdateAll()
		{
			foreach (var s in EngineHost.AllObjects().OfType<AudioSource>())
				if (s.isPlaying && !s.loop && Time.realtimeSinceStartup >= s.endsAt) s.endsAt = -1;
		}
	}

	public class AnimationState
	{
		public string name;
		public float length;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
		/// <summary>Adds a blank clip of a given length, as the stand-in scenes need.</summary>
		public void AddState(string name, float length) => states[name] = new AnimationState { name = name, length = length };
		/// <summary>
		/// Play only sets a flag that stays set until Stop. In Unity, isPlaying turns false once a
		/// non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public struct Particle
	{
		public Vector3 position;
		public float size;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public float minEnergy, maxEnergy, minSize, maxSize;
		public Particle[] particles = new Particle[0];
		/// <summary>
		/// Emit adds no particles here, unlike Unity's legacy emitter.
		/// </summary>
		public void Emit(int count) { }
		public void ClearParticles() => particles = new Particle[0];
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Material material = new Material();
	}

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
