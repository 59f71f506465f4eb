using UnityEngine;
using System.Collections;
using UnityScript.Lang;

// Exit object script - Add an instance of this script to each exit door you have in your hierarchy
// These GameObjects should be "orphans" - set up at the top level of the project hierarchy...don't make them children of other objects
// In the Inspector associate this exit with its parent exitStage and declare its next level
// This script handles level selction and transition
[System.Serializable]
public class ExitInfo : MonoBehaviour
{
	public int nextLevel = -1;															// Declare nextLevel in each exit's inspector
	public bool isStage;
	public Transform stage;
	public Transform targetExit;
	public Transform targetStage;
	
	
	public void Start()
	{
		// Only values below -1 trigger this warning. The default of -1 passes and is sent on to
		// the stage as a real next level.
		if (nextLevel < -1 && !isStage)													// If the nextLevel for this exit is undeclared, but it's not a stage
		{
			Debug.Log("Attention: Undeclared exit! Please do not leave the building. First specify a value for nextLevel...");
		}
		else if (!isStage && !stage)													// If this is an exit and there's no declared linked exit stage
		{
			Debug.Log("Attention: Undeclared exit stage! First specify a value for the exit stage...");
		}
		else if (!isStage)																// If this is an exit
		{
			// SendMessage reaches the stage's own ExitInfo (isStage true), copying this exit's
			// values there. That stage then reports them on collision, so the values must be set
			// before Start runs.
			stage.gameObject.SendMessage("CatchNextLevel", nextLevel);
			stage.gameObject.SendMessage("CatchTargetStage", targetStage);
			stage.gameObject.SendMessage("CatchTargetExit", targetExit);
		}
	}
	
	// If this is an exitStage
	public void OnCollisionEnter(Collision col)
	{
		// Only the stage half reports the exit targets. A plain exit also gets collisions, but
		// isStage false keeps it silent.
		if (isStage && col.gameObject.tag == "Player")
		{
			SceneMgr.gameplaySrc.SetNextLevel(nextLevel);
			SceneMgr.gameplaySrc.SetExitTargets(targetStage, targetExit);
		}
	}
	
	public void CatchNextLevel(int parentValue)
	{
		nextLevel = parentValue;
	}
	
	public void CatchTargetStage(Transform parentValue)
	{
		targetStage = parentValue;
	}
	
	public void CatchTargetExit(Transform parentValue)
	{
		targetExit = parentValue;
	}
	
	public int GetNextLevel()
	{
		return nextLevel;
	}
}

// Level object script - Add an instance of this script to each level you have in your hierarchy
// This script handles initial setup of the level for colours, props, and LevelMgr settings
[System.Serializable]
public class LevelInfo : MonoBehaviour
{
	public int levelIndex;																// Level number used to distinguish between levels
	public int exitCondition = 0;
	public string levelName;
	public string goalText;
	public Transform startPos1;															// Player starts at this Transform
	public Material playerMat;															// ---- BEGIN INSPECTOR VALUES DECLARED BELOW
	public Material jumpPadMat1;														// Standard material used to modify default material of 
	public Material jumpPadMat2;														// Alternative material
	public Material floorMat1;
	public Material floorMat2;
	public Material exitStageMat;
	public Material exitParticlesMat;
	public Material exhaustMaterial;
	public Material bubblesMaterial;
	
	public Color floorColor1 = Color.cyan;
	public Color floorColor2 = Color.white;
	public Color jumpPadColor1 = Color.red;
	public Color jumpPadColor2 = Color.white;
	public Color exitStageColor = Color.white;
	Color exitColor = Color.black;
	public Color playerColor = Color.blue;
	public Color exhaustColor = Color.yellow;
	public Color bubblesColor = Color.red;
	public Color levelNameTextColor = Color.white;
	
	public bool playMusic = true;
	public string levelMusicName;
	public bool useFog = false;
	public float fogDensity = 0.01f;													// ---- END INSPECTOR VALUES DECLARED IN FIELDS ABOVE
	object[] _levelTRs;																	// Raw unsorted list of level transforms
	Array jumpPadMat1Objs = new Array();												// ---- Sorted by name and tag
	Array jumpPadAltObjs = new Array();
	Array jumpPadMovingMat1Objs = new Array();
	Array jumpPadMovingAltObjs = new Array();
	Array floorMat1Objs = new Array();
	Array floorMat2Objs = new Array();
	Array floors = new Array();
	Array dblJumpPadObjs = new Array();
	Array stickyPadMatObjs = new Array();
	Array anglePadMat2Objs = new Array();
	Array exitStageObjs = new Array();
	Array exitParticlesObjs = new Array();												// ---- END SORTED LISTS OF TRANSFORMS
	Color startFloorColor1;
	bool existingSavePadRestore = false;												// Tells us if there's a restore SavePad in this level already
	
	
	public IEnumerator Setup()
	{
		// Setup runs as a coroutine from OnEnable, so this delay lets other objects' Start() run
		// first. The exits' Start() passes nextLevel to their stages, and SetExitParticleMats
		// later reads it.
		yield return new WaitForSeconds (.1f);											// Just wait a moment to allow other scripts
																						// to perform their setup in Start()
		if (Globals.instance)															// Not needed in the level editor
			Globals.mainCam.backgroundColor = floorColor1;							// Set camera background to floorColor1
		// The alpha change happens after the camera background copy, so only the floor and fog
		// colours get the 0.98 alpha. startFloorColor1 keeps this altered value, not the inspector
		// value.
		floorColor1.a = .98f;															// Slight transparency to make highlight floorColor1
		startFloorColor1 = floorColor1;													// Save the starting floorColor1 value to startFloorColor1
		
		// This scans every Transform in the scene, not just this level's children. Any object with
		// a matching name or tag elsewhere gets sorted and recoloured too.
		_levelTRs = Object.FindObjectsOfType(typeof(Transform));						// Collect all the transforms in the level and parse them below
		// The sorted lists are emptied first, so a level enabled again does not sort its objects twice.
		jumpPadMat1Objs.Clear(); jumpPadAltObjs.Clear(); jumpPadMovingMat1Objs.Clear(); jumpPadMovingAltObjs.Clear();
		floorMat1Objs.Clear(); floorMat2Objs.Clear(); floors.Clear(); dblJumpPadObjs.Clear(); stickyPadMatObjs.Clear();
		anglePadMat2Objs.Clear(); exitStageObjs.Clear(); exitParticlesObjs.Clear();
		
		
		for (int i = 0; i < _levelTRs.Length; i++)										// Iterate through unsorted array
		{
			Transform levelTR = (Transform)_levelTRs[i];								// Current transform being sorted
			
			// A list is filled only when its inspector material is assigned. The material actually
			// applied comes later from GetLevelMaterial by name, not from this field.
			if (jumpPadMat1)															// Check if this level uses a jumpPadMat1 (this case it has jumpPads in it)
			{																			// If it does, does it have a matching JumpPad named object in its hierarchy?
				if (levelTR.name == "JumpPad") jumpPadMat1Objs.Add(levelTR);
				else if (levelTR.name == "JumpPad_Moving") jumpPadMovingMat1Objs.Add(levelTR);
			}
			
			if (jumpPadMat2)
			{
				if (levelTR.name == "1_Sphere" ||
					levelTR.name == "2_Sphere" ||
					levelTR.name == "3_Sphere" ||
					levelTR.name == "4_Sphere" ||
					levelTR.name == "5_Sphere") jumpPadAltObjs.Add(levelTR);
				else if (levelTR.name == "JumpPad2_Moving" ||
						 levelTR.name == "JumpPad_Sticky") jumpPadMovingAltObjs.Add(levelTR);
				else if (levelTR.name == "JumpPad_Dbl") dblJumpPadObjs.Add(levelTR);
				else if (levelTR.name == "JumpPad_Sink") stickyPadMatObjs.Add(levelTR);
				else if (levelTR.name == "JumpPad_Angle_collider") anglePadMat2Objs.Add(levelTR);
			}
			
			if (floorMat1)
			{
				if (levelTR.name == "Floor" ||
					levelTR.name == "Floor_4way_ramp" ||
					levelTR.name == "Room_Floor" ||
					levelTR.name == "Room_Ceiling" ||
					levelTR.name == "Room_Walls") floorMat1Objs.Add(levelTR);
			}
			
			if (floorMat2)
			{
				if (levelTR.name == "Floor2" ||
					levelTR.name == "Floor2_4way_ramp" ||
					levelTR.name == "Exit_frame") floorMat2Objs.Add(levelTR);
				else if (levelTR.name == "CrumpleSphere" ||
						 levelTR.name == "TumblerObject" ||
						 levelTR.name == "Bouncing_Ball") floorMat2Objs.Add(levelTR);
			}
			
			// This check does not depend on floorMat1, so GetFloors() returns rooms even in a
			// level without that material.
			if (levelTR.name == "Room_Floor" ||
				levelTR.name == "Room_Ceiling" ||
				levelTR.name == "Room_Walls") floors.Add(levelTR);
			
			// Identify level components
			if (!startPos1 && levelTR.name == "startPos1") startPos1 = levelTR;
			
			// If it's a restored SavePad that was enabled in a previous level
			if (levelTR.tag == "SavePadRestore")
			{
				// If several restore pads exist, each call overwrites the brightness, so the last
				// one found sets the GUI value.
				SetExistingSavePadRestoreBrightness(levelTR.transform);					// Get the current restore pad's brightness level for GUIMgr
				existingSavePadRestore = true;
			}
			
			if (levelTR.tag == "ExitStage") exitStageObjs.Add(levelTR);
			if (levelTR.tag == "ExitParticles") exitParticlesObjs.Add(levelTR);
		}
		
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("jumpPadMat1"), jumpPadColor1, jumpPadMat1Objs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("jumpPadMat1"), jumpPadColor1, jumpPadMat1Objs);
		
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("jumpPadMovingMat1"), jumpPadColor1, jumpPadMovingMat1Objs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("jumpPadMovingMat1"), jumpPadColor1, jumpPadMovingMat1Objs);
		
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("jumpPadMat2"), jumpPadColor2, jumpPadAltObjs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("jumpPadMat2"), jumpPadColor2, jumpPadAltObjs);
		
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("jumpPadMovingMat2"), jumpPadColor2, jumpPadMovingAltObjs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("jumpPadMovingMat2"), jumpPadColor2, jumpPadMovingAltObjs);
		
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("dblJumpPadMat"), jumpPadColor2, dblJumpPadObjs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("dblJumpPadMat"), jumpPadColor2, dblJumpPadObjs);
		
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("sinkPadMat"), jumpPadColor2, stickyPadMatObjs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("sinkPadMat"), jumpPadColor2, stickyPadMatObjs);
		
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("anglePadMat"), jumpPadColor2, anglePadMat2Objs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("anglePadMat"), jumpPadColor2, anglePadMat2Objs);
		
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("floorMat1"), floorColor1, floorMat1Objs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("floorMat1"), floorColor1, floorMat1Objs);
		
		// White counts as "floorColor2 not set". A level that truly wants white Floor2 objects
		// gets floorColor1 instead.
		if (floorColor2 != Color.white)
		{
			if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("floorMat2"), floorColor2, floorMat2Objs);
			else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("floorMat2"), floorColor2, floorMat2Objs);
		}
		else
		{
			if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("floorMat2"), floorColor1, floorMat2Objs);
			else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("floorMat2"), floorColor1, floorMat2Objs);
		}
		
		// Exit stages take jumpPadColor1, not exitStageColor. exitStageColor is only read by other
		// levels' exit particles.
		if (Globals.instance) SetSharedMatOnCollection (SceneMgr.gameplaySrc.GetLevelMaterial("exitStageMat"), jumpPadColor1, exitStageObjs);
		else SetSharedMatOnCollection (DebugLevelEditUtils.instance.GetLevelMaterial("exitStageMat"), jumpPadColor1, exitStageObjs);
		// This must come after the loop, because exitParticlesObjs is empty until the scan
		// finishes.
		SetExitParticleMats();
	}
	
	public void OnEnable()
	{
		// Setup is started before the fog and player setup below, but its body waits 0.1 s. So
		// everything else in OnEnable runs before the objects are sorted.
		StartCoroutine(Setup());
		if (Globals.instance)															// If this is after designLevelsScene so values are initialized in the Globals instance
			SceneMgr.gameplaySrc.StartCoroutine(SceneMgr.gameplaySrc.SetExitCondition(exitCondition));
		
		if (useFog)
		{
			// Fog is only turned on here. OnDisable always turns it off, so a level with useFog
			// false shows no fog, whatever the previous level did.
			RenderSettings.fog = useFog;												// Declare the use of fog - it's reset in OnDisable()
			RenderSettings.fogDensity = fogDensity;										// Set to some density...
			RenderSettings.fogColor = floorColor1;
		}
		
		if (Globals.instance)															// Not needed in the level editor
		{
			Globals.playerMesh.renderer.sharedMaterial = SceneMgr.gameplaySrc.GetLevelMaterial("playerMat");		// Set ball to sharedMaterial of current level
			// Setting sharedMaterial.color changes the shared asset, so every renderer using
			// playerMat changes colour.
			Globals.playerMesh.renderer.sharedMaterial.color = playerColor;								// Highlight material for this level
			Globals.guiMgr.SetGui3DColor (SceneMgr.gameplaySrc.GetLevelMaterial("playerMat"), playerColor);		// Pass player's material to guiMgr for stats highlighting
			Globals.playerMain.SetBounceFXColor (playerColor);											// Set bounce text, textures, and particles
			Globals.playerMain.SetBounceTextColor (jumpPadColor1);
			
			if (exhaustMaterial)																// Some levels have an exhaustMaterial
			{
				// This changes the field itself. Later enables reuse the 0.3 alpha, which has no
				// effect since the value is the same.
				exhaustColor.a = .3f;														// Tones down exhaust color for comfortable viewing
				SetMatOnTag ("PlayerExhaust", exhaustMaterial, exhaustColor, true);
			}
			if (bubblesMaterial)																// ...and some levels have a bubblesMaterial
				SetMatOnTag ("PlayerGrowth", bubblesMaterial, bubblesColor, true);
		}
		
		if (levelName != null)
		{
			// White is treated as "unset", and the field is overwritten. After the first enable it
			// stays as floorColor1, even if floorColor1 changes later.
			if (levelNameTextColor == Color.white) levelNameTextColor = floorColor1;			// If levelNameTextColor wasn't set in the editor, default to floorColor1
			if (Globals.instance) GUIMgr.guiGameplaySrc.SetGuiLevelName (levelName, levelNameTextColor);		// In game levels scene show level name and color text to floorColor1
		}
		
		if (goalText != null && Globals.instance) GUIMgr.guiGameplaySrc.SetGuiGoalText (GetGoalText());
		if (levelMusicName != null && Globals.instance) GUIMgr.guiGameplaySrc.SetGUIMusicText (levelMusicName);	// Show music text name in upper right corner
		// This runs even when levelMusicName is null. Only the music text call above is guarded
		// against null.
		if (playMusic && Globals.instance) Globals.soundMgr.StartCoroutine("DownloadPlayMusic", levelMusicName);	// Play the music if playMusic is declared true
	}
	
	public void OnDisable()
	{
		RenderSettings.fog = false;															// Reset fog to default for next level
		// Cleared so the next enable re-detects restore pads in its own scan.
		existingSavePadRestore = false;
	}
	
	// Apply a material to all objs of collection type passed from Setup()
	public void SetMatOnCollection (Material mat, Color newColor, Array collection)
	{
		foreach (Transform obj in collection)
		{
			if (obj.renderer)
			{
				obj.renderer.sharedMaterial = mat;
				obj.renderer.sharedMaterial.color = newColor;
			}
		}
	}
	
	// Shared material applytions don't allow individual variations so each object in the collection gets the same
	public void SetSharedMatOnCollection (Material mat, Color newColor, Array collection)
	{
		foreach (Transform obj in collection)
		{
			if (obj.renderer)
			{
				obj.renderer.sharedMaterial = mat;
				
				// This skips the write when the colour already matches. That avoids touching the
				// shared asset again when several collections use the same colour.
				if (obj.renderer.sharedMaterial.color != newColor)
					obj.renderer.sharedMaterial.color = newColor;
			}
		}
	}
	
	// Set all object with a given tag the same material...disregarding collection type
	public void SetMatOnTag (string newTag, Material mat, Color newColor, bool isParticles)
	{
		// FindWithTag returns a single object, so only one tagged object is recoloured despite the
		// plural name. The isParticles flag picks _TintColor over the main colour.
		GameObject taggedObj = GameObject.FindWithTag(newTag);
		Transform obj = taggedObj ? taggedObj.transform : null;
		
		if (obj)
		{
			obj.renderer.sharedMaterial = mat;
			if (isParticles)
				obj.renderer.sharedMaterial.SetColor("_TintColor", newColor);
			else
				obj.renderer.sharedMaterial.color = newColor;
		}
		else
		{
			Debug.Log(Time.time.ToString("f2") + ", No object found with tag: " + newTag);
		}
	}
	
	// Set x-axis of passed gameObject to .3 times the length of str
	public void ScaleXOnTextLength (GameObject obj, string str)
	{
		// Example: a 10-character string gives an x scale of 3.0. Null str throws an exception.
		float len = (str.Length * .3f);
		Vector3 scale = obj.transform.localScale;
		scale.x = len;
		obj.transform.localScale = scale;
	}
	
	public Transform GetStart1Transform()
	{
		return startPos1;
	}
	
	public int GetLevelIndex()
	{
		return levelIndex;
	}
	
	public string GetLevelName()
	{
		return levelName;
	}
	
	public string GetGoalText()
	{
		return goalText;
	}
	
	public void SetGoalText(object newGoalText)
	{
		// A cast, not a conversion. A non-string argument throws; null gives a null goalText.
		goalText = (string)newGoalText;
	}
	
	public Array GetFloors()							{ return floors; }
	
	public bool GetUseFog()								{ return useFog; }
	public Color GetStartFloorColor1()					{ return startFloorColor1; }
	public Color GetFloorColor1()						{ return floorColor1; }
	public Color GetExitStageColor()					{ return exitStageColor; }
	
	public string GetLevelMusicName()					{ return levelMusicName; }
	
	public Array GetExitStageObjs()						{ return exitStageObjs; }
	
	// Tells whether this level already has a restore SavePad
	public bool GetExistingSavePadRestore()				{ return existingSavePadRestore; }
	
	// Grabs savePadRestore brightness and passes it to GUIMgr
	public float SetExistingSavePadRestoreBrightness (Transform existingSavePadRestoreTR)
	{
		// Reads the brightness channel of the shared material's colour. The renderer must exist.
		HSBColor colorHSB = HSBColor.FromColor(existingSavePadRestoreTR.renderer.sharedMaterial.color);
		if (Globals.instance)
			Globals.guiMgr.SetGui3DSavePadBrightness(colorHSB.b);
		return colorHSB.b;
	}
	
	// Tint each exit's particles with the exit stage color of the level it leads to
	public void SetExitParticleMats()
	{
		foreach (Transform obj in exitParticlesObjs)
		{
			// Assumes each particle object is a child of an exit carrying ExitInfo. A root object
			// or a missing component throws here.
			ExitInfo exitInfo = (ExitInfo)obj.transform.parent.GetComponent(typeof(ExitInfo));
			int nextLevelIndex = exitInfo.GetNextLevel();
			
			// Not needed in the level editor
			if (Globals.instance)
			{
				// Get next level colors
				ArrayList levelObjs = SceneMgr.gameplaySrc.GetLevelObjs();
				// Wraps the index into 0..Count-1 so an exit with nextLevel -1 tints from the last
				// level. Example: 5 levels, nextLevel -1 gives (-1 + 5) % 5 = 4. This only handles
				// values down to -Count, and a list with no levels would divide by zero.
				nextLevelIndex = (nextLevelIndex + levelObjs.Count) % levelObjs.Count;
				Transform nextStageTr = (Transform)levelObjs[nextLevelIndex];			
				LevelInfo nextLevelInfo = (LevelInfo)nextStageTr.GetComponent(typeof(LevelInfo));
				Color nextStageColor = nextLevelInfo.GetExitStageColor();
				
				obj.renderer.sharedMaterial = SceneMgr.gameplaySrc.GetLevelMaterial("exitParticlesMat");
				// A low alpha keeps exit particles faint. Each exit tints its own copy of the
				// material, so exits leading to different levels keep their own tints.
				nextStageColor.a = .12f;
				obj.renderer.material.SetColor("_TintColor", nextStageColor);
			}
		}
	}
}
