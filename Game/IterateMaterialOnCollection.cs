/*
 * Applies one shared material to a set of objects and tints it with the active level's first floor
 * colour. Start reads the colour from SceneMgr.gameplaySrc. It then passes either this object's
 * direct children or the inspector-set objArray to SetMatOnCollection. That method gives the
 * material to each object that has a renderer and sets the colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class IterateMaterialOnCollection : MonoBehaviour
{
    public UnityEngine.GameObject[] objArray;
    public bool useChildren = false;
    public UnityEngine.Material mat;
    /// <summary>
    /// Read once in Start, so an active level must already be set on SceneMgr.gameplaySrc by then.
    /// </summary>
    private UnityEngine.Color matColor;
    public IterateMaterialOnCollection()
    {
    }
    public void Start()
    {
        this.matColor = SceneMgr.gameplaySrc.GetActiveLevelInfo().GetFloorColor1();
        if (this.useChildren)
        {
            UnityScript.Lang.Array children = new UnityScript.Lang.Array();
            {
                // Enumerating a Transform yields only its immediate children, so grandchildren are
                // not included.
                System.Collections.IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(this.transform);
                while (childEnumerator.MoveNext())
                {
                    UnityEngine.Transform child = ((UnityEngine.Transform)(RuntimeServices.Coerce(childEnumerator.Current, typeof(UnityEngine.Transform))));
                    children.Add(child.gameObject);
                    UnityRuntimeServices.Update(childEnumerator, child);
                }
            }
            this.SetMatOnCollection(this.mat, this.matColor, children);
        }
        else
        {
            this.SetMatOnCollection(this.mat, this.matColor, this.objArray);
        }
    }
    public void SetMatOnCollection(UnityEngine.Material mat, UnityEngine.Color newColor, UnityScript.Lang.Array collection)
    {
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(collection);
        while (enumerator.MoveNext())
        {
            UnityEngine.GameObject obj = ((UnityEngine.GameObject)(RuntimeServices.Coerce(enumerator.Current, typeof(UnityEngine.GameObject))));
            // Objects without a renderer are skipped and keep whatever material they had.
            if (obj.renderer)
            {
                obj.renderer.sharedMaterial = mat;
                UnityRuntimeServices.Update(enumerator, obj);
                // The colour is set on the shared material itself, so every renderer using that
                // material shows the new tint. Each pass writes the same colour again.
                obj.renderer.sharedMaterial.color = newColor;
                UnityRuntimeServices.Update(enumerator, obj);
            }
        }
    }
    public void Main()
    {
    }
}
