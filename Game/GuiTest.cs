using System;
using UnityEngine;

[Serializable]
public class GuiTest : MonoBehaviour
{
    private GUISkin guiSkin;

    public void Awake()
    {
        // The skin is fetched once when the component wakes and cached for every later OnGUI pass.
        guiSkin = Globals.guiMgr.GetGuiSkin();
    }

    public void OnGUI()
    {
        GUI.skin = guiSkin;

        GUILayout.BeginHorizontal(GUILayout.Width(140), GUILayout.Height(110), GUILayout.MaxWidth(140), GUILayout.MaxHeight(110), GUILayout.ExpandWidth(false));
        // Draws 96 labelled buttons, numbered 1 through 96, all in one horizontal row.
        for (int i = 0; i < 12*8; ++i)
          GUILayout.Button((i + 1).ToString(), "label_path0_level");
        GUILayout.EndHorizontal();
    }
}
