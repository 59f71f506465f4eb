/*
 * When dontDestroy is set, keeps its game object alive across scene loads. It hands the object to
 * Globals.instance if one exists, and otherwise calls DontDestroyOnLoad directly.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class ObjectInfo : MonoBehaviour
{
    public bool dontDestroy = true;
    public UnityEngine.GameObject namedChild;
    public ObjectInfo()
    {
    }
    public void Awake()
    {
        if ((Globals.instance) && this.dontDestroy)
        {
            Globals.instance.AddObjectToDontDestroy(this.gameObject);
        }
        else
        {
            if (this.dontDestroy)
            {
                UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
            }
        }
    }
    public void Main()
    {
    }
}
