/*
 * Reads debug shortcuts each frame while two modifier keys are held and forwards them to other
 * managers. Each action fires when its key is released, and only if its allow flag is set; the key
 * fields hold Unity input key names. The language index starts from StringMgr.activeLanguage in
 * Start and is then stepped locally.
 */
using System;


using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class DebugMgr : MonoBehaviour 
{
	public string debugModifier1 = "left cmd";
	public string debugModifier2 = "left shift";

	public bool allowDebugFPS = false;
	public GameObject fpsGUI;
	public string fpsKey = "f";
	
	public bool allowDebugNet = false;
	public GameObject netGUI;
	public string netKey = "n";
	
	public bool allowDebugQuality = false;
	public string setQualityUpKey = "+";
	public string setQualityDownKey = "-";

	public bool allowDebugCam = false;
	public string changeCamKey = "c";

	public bool allowDebugGui = false;
	public string changeGuiKey = "g";
	
	public bool allowDebugScene = false;
	public string changeSceneKey = "e";
	
	public bool allowDebugLevel = false;
	public string changeLevelKey = "x";
	
	public bool allowDebugCompanion = false;
	public string toggleCompanionCubeKey = "l";
	
	public bool allowDebugLang = false;
	/// <summary>
	/// Has the same default key as toggleCompanionCubeKey, so with both allowed, one release
	/// toggles the cube and changes the language.
	/// </summary>
	public string changeLangKey = "l";
	
	private int langInt;
	public void Start()
	{
		langInt = (int)StringMgr.activeLanguage;
	}
	
	public void Update()
	{
		if(Input.GetKey(debugModifier1) && Input.GetKey(debugModifier2))
		{
			if(Input.GetKeyUp(fpsKey) && allowDebugFPS) if(fpsGUI.active) fpsGUI.active = false; else fpsGUI.active = true;
			if(Input.GetKeyUp(netKey) && allowDebugNet) if(netGUI.active) netGUI.active = false; else netGUI.active = true;
			
			if(allowDebugQuality)
			{
				if(Input.GetKeyUp(setQualityUpKey)) QualitySettings.IncreaseLevel();
				if(Input.GetKeyUp(setQualityDownKey)) QualitySettings.DecreaseLevel();
			}
			
			if(Input.GetKeyUp(changeCamKey) && allowDebugCam) Globals.camMgr.DebugInput();

			if(Input.GetKeyUp(changeGuiKey) && allowDebugGui) Globals.guiMgr.DebugInput();
			
			if(Input.GetKeyUp(changeSceneKey) && allowDebugScene) Globals.sceneMgr.DebugInput();
			
			// Starts the coroutine on SceneMgr.gameplaySrc, passing -1 as the level state.
			if(Input.GetKeyUp(changeLevelKey) && allowDebugLevel) SceneMgr.gameplaySrc.StartCoroutine(SceneMgr.gameplaySrc.SetLevelState(-1));
			
			if(Input.GetKeyUp(toggleCompanionCubeKey) && allowDebugCompanion)
			{
				// Toggles by reading the cube's current status and setting the opposite.
				if(Globals.playerMain.GetCompanionCubeMRStatus()) Globals.playerMain.SetCompanionCube(false);
				else Globals.playerMain.SetCompanionCube(true);
			}
			
			if(Input.GetKeyUp(changeLangKey) && allowDebugLang)
			{
				// Steps the index and wraps it: 4 becomes (5 + 5) % 5 = 0.
				langInt = (++langInt + UnityBuiltins.parseInt(5)) % UnityBuiltins.parseInt(5);
				Globals.instance.StartCoroutine(Globals.instance.SetLangPref(langInt));
			}
		}
	}
	
	public void Main()
	{
	}
}
