/*
 * Each time the object is enabled, swaps in the configured mesh and material. A field that is left
 * unset leaves that part unchanged.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class SetMeshOnEnable : MonoBehaviour
{
    public UnityEngine.Mesh meshToSet;
    public UnityEngine.Material matToSet;
    private UnityEngine.MeshFilter meshFilter;
    public SetMeshOnEnable()
    {
    }
    public void OnEnable()
    {
        // The MeshFilter is looked up on the first enable and reused on later ones.
        if (!(this.meshFilter))
        {
            this.meshFilter = ((UnityEngine.MeshFilter)(this.GetComponent(typeof(UnityEngine.MeshFilter))));
        }
        // Unity object truthiness is used, so a destroyed asset counts as unset.
        if (this.meshToSet)
        {
            this.meshFilter.mesh = this.meshToSet;
        }
        if (this.matToSet)
        {
            this.gameObject.renderer.material = this.matToSet;
        }
    }
    public void Main()
    {
    }
}
