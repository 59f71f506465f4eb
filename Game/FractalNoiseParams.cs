/*
 * Groups seven public float settings for fractal noise, each with a default value; no behaviour.
 */
using UnityEngine;

/// <summary>
/// Lets Unity serialize these public fields, so they appear and save in the inspector.
/// </summary>
[System.Serializable]
public class FractalNoiseParams
{
    public float h = 0.69f;
    public float lacunarity = 6.18f;
    public float octaves = 8.379f;
    public float offset = 0.75f;
    public float xScale = 1f;
    public float yScale = 1f;
    public float valueScale = 1f;
}
