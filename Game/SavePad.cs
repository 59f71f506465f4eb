/*
 * A save pad that spawns a floating marker clone when activated, a component that pushes a
 * pitch-change flag to the player movement script, and a pad that sinks in steps under the player
 * and later rises back. The save pad depends on the prefab carrying a TransformPingPong component
 * and on the Globals managers being present. The sink pad's coroutines coordinate through the
 * sinking, restoring and maxedOut flags, which stop overlapping moves.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
public class SavePad : MonoBehaviour
{
	public Transform prefab;

	public Transform prefabDummy;

	public bool asChild = true;

	public bool doScalePresent = true;

	private Transform clone;

	public void OnEnable()
	{
		DoRestorePos();
	}

	public void DoRestorePos()
	{
		// Before SetDoIt(true) has created a clone, enabling the pad does nothing.
		if (clone)
		{
			Globals.gameUtils.MatchTransform(clone.transform, prefabDummy);
		}
	}

	public IEnumerator SetDoIt(bool state)
	{
		bool val = state;
		// Passing false does nothing; the clone is never removed here.
		if (val == true)
		{
			clone = (Transform)Object.Instantiate(prefab, prefabDummy.position, prefabDummy.rotation);
			// The clone is registered in the Globals instantiated-objects cache.
			Globals.instance.AddToInstantiatedObjectsCache(clone);
			if (asChild)
			{
				clone.parent = this.transform;
			}
			Globals.gameUtils.MatchTransform(clone, prefabDummy);
			// After MatchTransform, the clone's height is overridden to one unit above
			// prefabDummy.
			float tempY = prefabDummy.position.y + 1;
			Vector3 tempPos = clone.position;
			tempPos.y = tempY;
			clone.position = tempPos;
			// The clone shows the "restorePointUsed0" goal text for 5 seconds after player
			// contact.
			ChangeGoalTextOnCollision text = (ChangeGoalTextOnCollision)clone.gameObject.AddComponent("ChangeGoalTextOnCollision");
			text.momentary = true;
			text.momentaryTime = 5.0f;
			text.newGoalText = "restorePointUsed0";
			Globals.soundMgr.GetPlayerSounds().PlaySound("warp1");
			if (doScalePresent)
			{
				Globals.gameUtils.StartCoroutine_Auto(Globals.gameUtils.ScaleLerpLocal(clone, Vector3.zero, new Vector3(2, 2, 2), 1f));
			}
			// This assumes the prefab has a TransformPingPong. Its start is set one unit above the
			// dummy, matching the lift applied above.
			TransformPingPong pingPong = (TransformPingPong)clone.GetComponent(typeof(TransformPingPong));
			pingPong.SetStartTransform(prefabDummy, new Vector3(0, 1, 0));
			pingPong.enabled = true;
			// A short wait separates enabling the ping-pong from starting it.
			yield return new WaitForSeconds(0.01f);
			pingPong.SetDoIt(true);
			Transform core = Globals.guiMgr.GetGui3DSavePadCore();
			HSBColor hsbcol = HSBColor.FromColor(core.renderer.sharedMaterial.color);
			// The save-pad core is raised to full brightness only when it is below 1.
			if (hsbcol.b < 1f)
			{
				Globals.gameUtils.SetBrightness(core.renderer, 1);
			}
			Globals.guiMgr.StartCoroutine_Auto(Globals.guiMgr.SetGui3DSavePadActive(true));
		}
	}

	public void Main()
	{
	}
}
[System.Serializable]
public class SetDoPitchChange : MonoBehaviour
{
	public bool doPitchChange = true;

	public void Start()
	{
		if (Globals.instance)
		{
			// Start pushes the inspector value to the player, and OnDisable always resets the flag
			// to false.
			Globals.playerMove.SetDoPitchChange(doPitchChange);
		}
	}

	public void OnDisable()
	{
		if (Globals.instance)
		{
			Globals.playerMove.SetDoPitchChange(false);
		}
	}

	public void Main()
	{
	}
}
[System.Serializable]
public class SinkPad : MonoBehaviour
{
	public float sinkIncrement = -4;

	public float sinkMax = -8;

	public float duration = 1.0f;

	private Vector3 startPos;

	private Quaternion startRot;

	private bool maxedOut;

	private float lastTouchTime;

	private float lastTouchTimeCutoff = 4.0f;

	private bool restoring;

	private bool sinking;

	public void Awake()
	{
		startPos = this.transform.localPosition;
		startRot = this.transform.localRotation;
	}

	public void OnEnable()
	{
		this.transform.localPosition = startPos;
		this.transform.localRotation = startRot;
		maxedOut = false;
		sinking = false;
	}

	public void Update()
	{
		// Once the pad has sunk to its limit and no player has left it for lastTouchTimeCutoff (4
		// s), it rises back.
		if ((Time.time > (lastTouchTime + lastTouchTimeCutoff)) && maxedOut && !restoring)
		{
			StartCoroutine_Auto(RestorePosition());
		}
	}

	public IEnumerator OnCollisionExit(Collision col)
	{
		if (col.gameObject.tag == "Player")
		{
			lastTouchTime = Time.time;
			// Touches during sinking, once sunk out, or restoring only refresh the timer.
			if (maxedOut || restoring || sinking)
			{
				yield break;
			}
			sinking = true;
			Globals.soundMgr.GetPlayerSounds().PlaySound("sink");
			float startY = this.transform.localPosition.y;
			// Each exit sinks the pad a further sinkIncrement from wherever it now is.
			float endY = startY + sinkIncrement;
			float t = 0;
			while (t < duration)
			{
				float newY = Mathf.Lerp(startY, endY, t / duration);
				Vector3 position = this.transform.localPosition;
				position.y = newY;
				this.transform.localPosition = position;
				yield return null;
				t += Time.deltaTime;
			}
			Vector3 endPosition = this.transform.localPosition;
			endPosition.y = endY;
			this.transform.localPosition = endPosition;
			// With the defaults, the first exit sinks to start-4, which is still above start-8.
			// The second reaches start-8, which is not above the limit, so maxedOut is set.
			if (!(this.transform.localPosition.y > (startPos.y + sinkMax)))
			{
				maxedOut = true;
			}
			sinking = false;
		}
	}

	public IEnumerator RestorePosition()
	{
		restoring = true;
		float startY = this.transform.localPosition.y;
		float endY = startPos.y;
		float t = 0;
		// Rising takes twice as long as one sinking step.
		while (t < (duration * 2))
		{
			float newY = Mathf.Lerp(startY, endY, t / (duration * 2));
			Vector3 position = this.transform.localPosition;
			position.y = newY;
			this.transform.localPosition = position;
			yield return null;
			t += Time.deltaTime;
		}
		Vector3 endPosition = this.transform.localPosition;
		endPosition.y = endY;
		this.transform.localPosition = endPosition;
		maxedOut = false;
		// The touch timer is restarted and maxedOut cleared so Update does not start another
		// restore.
		lastTouchTime = Time.time;
		restoring = false;
	}

	public void SetStartTransform(Transform matchTR, Vector3 offset)
	{
		// This replaces the pose captured in Awake. It is applied on the next OnEnable and used as
		// the restore target.
		startPos = matchTR.localPosition + offset;
		startRot = matchTR.localRotation;
	}

	public void OnDrawGizmos()
	{
		// Draws a 4-wide box, sinkMax tall, centred halfway down the sink range.
		Vector3 endPos = new Vector3(4, sinkMax, 4);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(new Vector3(this.transform.position.x, this.transform.position.y + (sinkMax * 0.5f), this.transform.position.z), endPos);
	}

	public void Main()
	{
	}
}
