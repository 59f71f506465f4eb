/*
 * Draws a full-screen window on every GUI pass, holding two centred rows of two skinned labels
 * with empty text, so only their styles show.
 */
using System;


using UnityEngine;

[System.Serializable]
public class GuiWebsiteButtons : MonoBehaviour 
{
	public GUISkin guiSkin;

	private Rect guiWebButtonsRect;
	
	public void OnGUI()
	{
		GUI.skin = guiSkin;
		
		// The rect is rebuilt every pass, so the window always covers the whole screen and the
		// rect returned by GUI.Window is not kept.
		guiWebButtonsRect = new Rect(0, 0, Screen.width, Screen.height);
		guiWebButtonsRect = GUI.Window(0, guiWebButtonsRect, windowId => GuiWebButtonsWindow(), string.Empty, "gameplay_window_clear");
	}
	
	/// <summary>
	/// Flexible spaces centre the rows; labels sit 32 pixels apart within a row, and the rows sit
	/// 16 pixels apart. Labels do not respond to clicks.
	/// </summary>
	public void GuiWebButtonsWindow()
	{
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(string.Empty, "levelselect_button0");
		GUILayout.Space(32);
		GUILayout.Label(string.Empty, "levelselect_button1"); 
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(16);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(string.Empty, "levelselect_button2");
		GUILayout.Space(32);
		GUILayout.Label(string.Empty, "levelselect_button3"); 
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	public void Main()
	{
	}
}
