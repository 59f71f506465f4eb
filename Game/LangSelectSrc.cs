/*
 * On start, puts the GUI manager in language-select state and shows its GUI.
 */
using UnityEngine;
using System;

[Serializable]
public class LangSelectSrc : MonoBehaviour 
{
	public LangSelectSrc () {}
	public void  Start (){
		Globals.guiMgr.SetGuiState((int)GuiStates.LangSelectGUI);            
		GUIMgr.guiLangSelectSrc.SetGuiVisible(true);
	}
	public void  Main (){}
}
