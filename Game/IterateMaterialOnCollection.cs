using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
/// <summary>
/// Paints each object in a group with one material tinted to the active level's first floor colour,
/// once at Start.
/// </summary>
[Serializable]
public class IterateMaterialOnCollection : MonoBehaviour
{
    public UnityEngine.GameObject[] objArray;
    public bool useChildren = false;
    public UnityEngine.Material mat;
    private UnityEngine.Color matColor;
    public IterateMaterialOnCollection()
    {
    }
    public void Start()
    {
        this.matColor = SceneMgr.gameplaySrc.GetActiveLevelInfo().GetFloorColor1();
        // Only direct children are gathered; grandchildren keep their own materials.
        if (this.useChildren)
        {
            UnityScript.Lang.Array cc = new UnityScript.Lang.Array();
            {
                System.Collections.IEnumerator dd = UnityRuntimeServices.GetEnumerator(this.transform);
                for (; dd.MoveNext();
                )
                {
                    UnityEngine.Transform t = ((UnityEngine.Transform)(RuntimeServices.Coerce(dd.Current, typeof(UnityEngine.Transform))));
                    cc.Add(t.gameObject);
                    UnityRuntimeServices.Update(dd, t);
                }
            }
            this.SetMatOnCollection(this.mat, this.matColor, cc);
        }
        else
        {
            this.SetMatOnCollection(this.mat, this.matColor, this.objArray);
        }
    }
    /// <summary>
    /// Entries must be non-null; objects without a renderer are skipped. Setting the colour on
    /// sharedMaterial edits the shared material, so every renderer using mat shows newColor, even
    /// outside this collection.
    /// </summary>
    public void SetMatOnCollection(UnityEngine.Material mat, UnityEngine.Color newColor, UnityScript.Lang.Array collection)
    {
        System.Collections.IEnumerator aa = UnityRuntimeServices.GetEnumerator(collection);
        while (aa.MoveNext())
        {
            UnityEngine.GameObject obj = ((UnityEngine.GameObject)(RuntimeServices.Coerce(aa.Current, typeof(UnityEngine.GameObject))));
            if (obj.renderer)
            {
                obj.renderer.sharedMaterial = mat;
                UnityRuntimeServices.Update(aa, obj);
                obj.renderer.sharedMaterial.color = newColor;
                UnityRuntimeServices.Update(aa, obj);
            }
        }
    }
    public void Main()
    {
    }
}
