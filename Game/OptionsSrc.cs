/*
 * On start, puts the GUI manager in options state and shows its GUI.
 */
using UnityEngine;
using System;

[Serializable]
public class OptionsSrc : MonoBehaviour 
{
	public OptionsSrc () {}
	public void  Start (){
		Globals.guiMgr.SetGuiState((int)GuiStates.OptionsGUI);
		GUIMgr.guiOptionsSrc.SetGuiVisible(true);
	}
	public void  Main (){}
}
