/*
 * Small MonoBehaviour components for level objects: audio pitch jitter, noise-driven vertex
 * animation, velocity clamping, constant torque, collision sounds, the credits screen, flipping
 * angle pads and goal-text triggers. None of them talk to each other directly. Several reach
 * shared managers through Globals, SceneMgr and GUIMgr, and most of those calls are guarded by
 * Globals.instance so a scene can run without the managers. Each class also carries an empty Main
 * method.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
[AddComponentMenu("Scripts/Noise/Sound Pitch")]
[RequireComponent(typeof(AudioSource))]
public class NoiseSndPitchIntensity : MonoBehaviour
{
	public float intensityMin = 0.5f;

	public float intensityMax = 1;

	public float speed = 50.0f;

	public bool checkVol;

	private float startPitch;

	public void Start()
	{
		// The pitch is read once, so each frame's multiplier applies to the original pitch instead
		// of compounding on the last frame's value.
		startPitch = audio.pitch;
	}

	public void Update()
	{
		// With checkVol set, a nearly silent source (volume below 0.05) keeps its last pitch.
		if ((checkVol && (audio.volume < 0.05f)))
		{
			return;
		}
		// Mathf.Lerp clamps its factor to 0..1, so the pitch always lands between
		// startPitch*intensityMin and startPitch*intensityMax. With the defaults and a start pitch
		// of 1, that is 0.5 to 1.
		audio.pitch = (startPitch * Mathf.Lerp(intensityMin, intensityMax, SmoothRandom.Get(speed)));
	}

	public void Main()
	{
	}
}
[System.Serializable]
public class NoiseVertexAnimNoZ : MonoBehaviour
{
	public float scale = 1;

	public float speed = 1;

	public float randomness;

	public bool recalculateNormals;

	private Vector3[] baseVertices;

	private Perlin noise;

	private object realSpeed;

	private Mesh mesh;

	public void Start()
	{
		noise = new Perlin();
		// The rate is picked once per instance from speed±randomness, so copies of the same object
		// animate out of step.
		realSpeed = UnityEngine.Random.Range((speed - randomness), (speed + randomness));
		mesh = ((MeshFilter)this.GetComponent(typeof(MeshFilter))).mesh;
	}

	public void Update()
	{
		if (baseVertices == null)
		{
			// The original vertices are captured lazily on the first Update and never refreshed.
			// Every frame's offsets are computed from them, so the noise never accumulates.
			baseVertices = mesh.vertices;
		}
		Vector3[] vertices = new Vector3[baseVertices.Length];
		// Different time offsets keep the x and y displacement from matching. z is left as stored.
		float timeX = (Time.time * System.Convert.ToSingle(realSpeed)) + 0.1365143f;
		float timeY = (Time.time * System.Convert.ToSingle(realSpeed)) + 1.21688f;
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 vertex = baseVertices[i];
			noise = new Perlin();
			vertex.x += Perlin.Noise(timeX + vertex.x, timeX + vertex.y, timeX + vertex.z) * scale;
			vertex.y += Perlin.Noise(timeY + vertex.x, timeY + vertex.y, timeY + vertex.z) * scale;
			vertices[i] = vertex;
		}
		// Bounds are recalculated after writing so culling matches the displaced vertices. Normals
		// are recalculated only when requested.
		if (mesh)
		{
			mesh.vertices = vertices;
			if (recalculateNormals)
			{
				mesh.RecalculateNormals();
			}
			mesh.RecalculateBounds();
			UnityEngine.Object.DontDestroyOnLoad(mesh);
		}
	}

	/// <summary>
	/// Toggling enabled on visibility stops the per-vertex work while the renderer is off screen.
	/// </summary>
	public void OnBecameInvisible()
	{
		this.enabled = false;
	}

	public void OnBecameVisible()
	{
		this.enabled = true;
	}

	/// <summary>
	/// The mesh copy is kept across level loads in Update, so it is released with its object.
	/// </summary>
	public void OnDestroy()
	{
		if (mesh)
		{
			UnityEngine.Object.Destroy(mesh);
		}
	}

	public void Main()
	{
	}
}
[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class ClampVelocity : MonoBehaviour
{
	public Vector3 velocityClamp = new Vector3(10, 10, 10);

	public void Update()
	{
		// Each axis is clamped to ±velocityClamp and written back in turn. With the default 10s,
		// (15, -3, -20) becomes (10, -3, -10).
		Vector3 velocity = rigidbody.velocity;
		velocity.x = Mathf.Clamp(rigidbody.velocity.x, (velocityClamp.x * -1), velocityClamp.x);
		rigidbody.velocity = velocity;
		velocity = rigidbody.velocity;
		velocity.y = Mathf.Clamp(rigidbody.velocity.y, (velocityClamp.y * -1), velocityClamp.y);
		rigidbody.velocity = velocity;
		velocity = rigidbody.velocity;
		velocity.z = Mathf.Clamp(rigidbody.velocity.z, (velocityClamp.z * -1), velocityClamp.z);
		rigidbody.velocity = velocity;
	}

	public void Main()
	{
	}
}
[System.Serializable]
public class SimpleRotatePhysics : MonoBehaviour
{
	public Vector3 speed = new Vector3(20, 15, 5);

	public void Update()
	{
		// Only speed.x is used, as torque about Vector3.forward, added every frame.
		rigidbody.AddTorque((Vector3.forward * speed.x));
	}

	public void Main()
	{
	}
}
[System.Serializable]
public class SoundOnCollision : MonoBehaviour
{
	public AudioClip collisionSnd;

	public float clipVol = 0.25f;

	public void OnCollisionExit()
	{
		// The clip is played only when the Globals instance exists.
		if (Globals.instance)
		{
			Globals.soundMgr.PlayClipAtPointCustom(collisionSnd, this.gameObject, clipVol, true);
		}
	}

	public void Main()
	{
	}
}
[System.Serializable]
public class CreditsSrc : MonoBehaviour
{
	public void Start()
	{
		Globals.guiMgr.SetGuiState((int)GuiStates.CreditsGUI);
		GUIMgr.guiCreditsSrc.SetGuiVisible(true);
	}

	public void Main()
	{
	}
}
[System.Serializable]
public class DemoSrc : MonoBehaviour
{
	public void Main()
	{
	}
}
[System.Serializable]
public class AnglePad : MonoBehaviour
{
	public float duration = 0.25f;

	public bool rotateOnContact;

	public bool rotateQuarter;

	private bool isFlipping;

	public void OnCollisionEnter(Collision col)
	{
		if (rotateOnContact)
		{
			string otherTag = col.collider.gameObject.tag;
			if (otherTag == "Player")
			{
				// Only contact with an object tagged Player, and only with rotateOnContact set,
				// starts a flip.
				StartCoroutine_Auto(FlipAround());
			}
		}
	}

	public IEnumerator FlipAround()
	{
		// isFlipping guards only the 0.25 s wait. It is cleared as soon as the rotation coroutine
		// is handed to gameUtils, not when the rotation ends.
		if (isFlipping)
		{
			yield break;
		}
		isFlipping = true;
		yield return new WaitForSeconds(0.25f);
		Globals.soundMgr.GetPlayerSounds().PlaySound("flip");
		Transform parent = this.transform.parent;
		Quaternion startRot = parent.rotation;
		Quaternion endRot = new Quaternion();
		// The target rotation looks along the parent's former -right (rotateQuarter) or -forward,
		// from the rotation captured before the lerp starts.
		if (rotateQuarter)
		{
			endRot = Quaternion.LookRotation(parent.right * -1);
		}
		else
		{
			endRot = Quaternion.LookRotation(parent.forward * -1);
		}
		Globals.gameUtils.StartCoroutine_Auto(Globals.gameUtils.RotateLerp(this.transform.parent, startRot, endRot, duration));
		isFlipping = false;
	}

	public void OnDrawGizmos()
	{
		// Draws an 8-unit ray along the pad's up axis and a 4-unit ray along its forward axis from
		// that ray's tip.
		Gizmos.color = new Color(1, 0.5f, 0.5f);
		Vector3 direction = this.transform.TransformDirection(Vector3.up) * 8;
		Gizmos.DrawRay(this.transform.position, direction);
		Gizmos.color = Color.red;
		Vector3 shootLoc = this.transform.position + this.transform.up * 8;
		Vector3 shootDir = this.transform.forward * 4;
		Gizmos.DrawRay(shootLoc, shootDir);
	}

	public void Main()
	{
	}
}
[System.Serializable]
public class ChangeGoalTextOnCollision : MonoBehaviour
{
	public string newGoalText;

	public bool momentary = true;

	public float momentaryTime = 6.0f;

	public bool updateLevelInfo;

	private float lastContactTime;

	private bool momentaryTimeActive;

	private LevelInfo activeLevelInfo;

	private bool allow = true;

	public void Start()
	{
		if (newGoalText == null)
		{
			Debug.Log(Time.time.ToString("f2") + ", You forgot to change the newGoalText value! Doh!");
		}
		if (Globals.instance)
		{
			activeLevelInfo = SceneMgr.gameplaySrc.GetActiveLevelInfo();
		}
	}

	public void Update()
	{
		// Once momentaryTime has passed since the last contact, the level's own goal text is
		// restored. This happens only if the GUI still shows this component's text, so text set by
		// another trigger is left alone.
		if ((momentary && (Time.time > (lastContactTime + momentaryTime))) && momentaryTimeActive)
		{
			if (GUIMgr.guiGameplaySrc.GetGuiGoalTextRef() == this.newGoalText)
			{
				GUIMgr.guiGameplaySrc.SetGuiGoalText(SceneMgr.gameplaySrc.GetActiveLevelInfo().GetGoalText());
			}
			this.momentaryTimeActive = false;
		}
	}

	public void OnCollisionEnter(Collision col)
	{
		if (this.enabled)
		{
			string otherTag = col.collider.gameObject.tag;
			if (allow)
			{
				// A non-momentary trigger sets the text only when it differs. A momentary one
				// always restarts its timer on Player contact.
				if (((otherTag == "Player") && (GUIMgr.guiGameplaySrc.GetGuiGoalTextRef() != newGoalText)) && !momentary)
				{
					GUIMgr.guiGameplaySrc.SetGuiGoalText(newGoalText);
					if (updateLevelInfo)
					{
						SceneMgr.gameplaySrc.GetActiveLevelInfo().SetGoalText(newGoalText);
					}
				}
				else
				{
					if ((otherTag == "Player") && momentary)
					{
						momentaryTimeActive = true;
						lastContactTime = Time.time;
						if (GUIMgr.guiGameplaySrc.GetGuiGoalTextRef() != this.newGoalText)
						{
							GUIMgr.guiGameplaySrc.SetGuiGoalText(newGoalText);
						}
						if (updateLevelInfo)
						{
							SceneMgr.gameplaySrc.GetActiveLevelInfo().SetGoalText(newGoalText);
						}
					}
				}
			}
		}
	}

	public void OnCollisionExit()
	{
		// Refreshing on exit makes the momentary countdown run from when contact ends.
		lastContactTime = Time.time;
	}

	public void UpdateNewGoalText(string evenNewerGoalText)
	{
		newGoalText = evenNewerGoalText;
	}

	public IEnumerator SetAllow(bool state)
	{
		// Changes to allow take effect one second later. Passing the current value does nothing.
		if (allow != state)
		{
			yield return new WaitForSeconds(1);
			allow = state;
		}
	}

	public void Main()
	{
	}
}
