/*
 * On start, puts the GUI manager in pause state and shows its GUI.
 */
using UnityEngine;
using System;

[Serializable]
public class PauseSrc : MonoBehaviour 
{
	public PauseSrc () {}
	public void  Start (){
		Globals.guiMgr.SetGuiState((int)GuiStates.PauseGUI);
		GUIMgr.guiPauseSrc.SetGuiVisible(true);
	}
	public void  Main (){}
}
