using UnityEngine;

public class FogLayer : MonoBehaviour
{
    /// <summary>
    /// Holds the scene fog setting between this camera's pre-render and post-render.
    /// </summary>
    private bool revertFogState = false;

    //Sets the fog to be enabled and inject the current scene state
    public void OnPreRender()
    {
        revertFogState = RenderSettings.fog;
        RenderSettings.fog = this.enabled;
    }

    //Once we have rendered the layer revert back to the scene fog state
    public void OnPostRender()
    {
        RenderSettings.fog = revertFogState;
    }
}
