/*
 * On start, puts the GUI manager in path-select state and shows its GUI.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelSelectSrc : MonoBehaviour 
{
	public LevelSelectSrc () {}
	public void  Start (){
		Globals.guiMgr.SetGuiState((int)GuiStates.PathSelectGUI);
		GUIMgr.guiPathSelectSrc.SetGuiVisible(true);
	}
	public void  Main (){}
}
