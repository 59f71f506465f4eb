/*
 * Forwards the camera's pre- and post-render callbacks to the CharacterShadowPlus component on the
 * parent transform, which is looked up on each call.
 */
using UnityEngine;

public class CharacterShadowPlusHelper : MonoBehaviour
{
    void OnPreRender()
    {
        var characterShadow = (CharacterShadowPlus)transform.parent.GetComponent(typeof(CharacterShadowPlus));
        characterShadow.OnPreRender();
    }

    void OnPostRender()
    {
        var characterShadow = (CharacterShadowPlus)transform.parent.GetComponent(typeof(CharacterShadowPlus));
        characterShadow.OnPostRender();
    }
}
