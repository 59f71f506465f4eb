/*
 * Deforms the object's mesh every frame while active, offsetting each vertex of a captured
 * original shape by scaled Perlin noise that drifts with time. SetDoIt switches the effect on or
 * off and restores the captured shape when it is turned off.
 */
using System;
using UnityEngine;
[Serializable]
public class FX_CrumpleMesh : MonoBehaviour
{
    public float scale;

    public float speed;

    public bool recalculateNormals;

    private Vector3[] baseVertices;

    private Perlin noise;

    private Mesh mesh;

    private bool doIt;

    public FX_CrumpleMesh()
    {
        this.InitializeInstance();
    }

    public virtual void Start()
    {
        noise = new Perlin();
        mesh = ((MeshFilter)this.GetComponent(typeof(MeshFilter))).mesh;
    }

    public virtual void Update()
    {
        if (doIt)
        {
            if (baseVertices == null)
            {
                // Captured once, on the first active frame, so later frames offset from the
                // original shape instead of piling noise on top of the previous frame's result.
                baseVertices = mesh.vertices;
            }
            Vector3[] vertices = new Vector3[baseVertices.Length];
            // Distinct constant offsets per axis make the x, y and z displacements sample separate
            // regions of the noise field.
            float timeX = Time.time * speed + 0.1365143f;
            float timeY = Time.time * speed + 1.21688f;
            float timeZ = Time.time * speed + 2.5564f;
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 vertex = baseVertices[i];
                vertex.x = vertex.x + Perlin.Noise(timeX + vertex.x, timeX + vertex.y, timeX + vertex.z) * scale;
                vertex.y = vertex.y + Perlin.Noise(timeY + vertex.x, timeY + vertex.y, timeY + vertex.z) * scale;
                vertex.z = vertex.z + Perlin.Noise(timeZ + vertex.x, timeZ + vertex.y, timeZ + vertex.z) * scale;
                vertices[i] = vertex;
            }
            mesh.vertices = vertices;
            if (recalculateNormals)
            {
                mesh.RecalculateNormals();
            }
            // Recomputed every frame so culling bounds follow the displaced vertices.
            mesh.RecalculateBounds();
        }
    }

    public virtual void SetDoIt(bool state)
    {
        if (doIt != state)
        {
            doIt = state;
        }
        // Restores the original shape whenever turned off, even if already off; before one active
        // Update has captured it, the mesh is still in that shape and is left alone.
        if (!state && baseVertices != null)
        {
            mesh.vertices = baseVertices;
        }
    }

    public virtual void Main()
    {
    }

    internal virtual void InitializeInstance()
    {
        scale = 1f;
        speed = 1f;
        recalculateNormals = false;
        // Starts active, so the effect runs from the first frame unless SetDoIt(false) is called.
        doIt = true;
    }
}
