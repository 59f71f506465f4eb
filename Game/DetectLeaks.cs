/*
 * Draws a vertical column of live object counts on each GUI pass, with one label per enabled flag,
 * so that growth in loaded assets or scene objects can be watched while the game runs.
 */
using UnityEngine;

public class DetectLeaks : MonoBehaviour
{
    public bool showMaterials = false;
    public bool showTextures = false;
    public bool showAudioClips = false;
    public bool showMeshes = false;
    public bool showGameObjects = false;
    public bool showComponents = false;
    /// <summary>
    /// On by default; this count covers every loaded UnityEngine.Object, so it includes all the
    /// narrower categories below.
    /// </summary>
    public bool showAll = true;

    void OnGUI()
    {
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();

        if (showAll)
        {
            // FindObjectsOfTypeAll also returns inactive objects and loaded assets outside the
            // scene, so these counts exceed what is visible; each query runs on every OnGUI call.
            GUILayout.Label("All: " + Resources.FindObjectsOfTypeAll(typeof(Object)).Length);
        }
        if (showMaterials)
        {
            GUILayout.Label("Materials: " + Resources.FindObjectsOfTypeAll(typeof(Material)).Length);
        }

        if (showTextures)
        {
            GUILayout.Label("Textures: " + Resources.FindObjectsOfTypeAll(typeof(Texture)).Length);
        }

        if (showAudioClips)
        {
            GUILayout.Label("AudioClips: " + Resources.FindObjectsOfTypeAll(typeof(AudioClip)).Length);
        }

        if (showMeshes)
        {
            GUILayout.Label("Meshes: " + Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length);
        }

        if (showGameObjects)
        {
            GUILayout.Label("GameObjects: " + Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length);
        }

        if (showComponents)
        {
            GUILayout.Label("Components: " + Resources.FindObjectsOfTypeAll(typeof(Component)).Length);
        }

        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
    }
}
