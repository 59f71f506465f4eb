/*
 * Pushes the attached rigidbody once, in Start, with the configured force and force mode.
 */
using System;
using UnityEngine;
[Serializable]
public class AddForceOnEnable : MonoBehaviour
{
    public Vector3 forceOnStart;

    public ForceMode forceMode;

    public virtual void Start()
    {
        rigidbody.AddForce(forceOnStart, forceMode);
    }

    public virtual void Main()
    {
    }
}
