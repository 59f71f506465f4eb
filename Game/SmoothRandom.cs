using UnityEngine;
class SmoothRandom
{
    static FractalNoise s_Noise;

    /// Get a smoothed random Vector3 value.
    /// The speed is 100x greater than the x value.
    public static Vector3 GetVector3(float speed)
    {
        // With speed 100, the noise input advances one unit per second.
        float x = Time.time * 0.01f * speed;
        Vector3 temp;
        temp.x = Get().HybridMultifractal(x, 15.73f, 0.58f);
        temp.y = Get().HybridMultifractal(x, 63.94f, 0.58f);
        temp.z = Get().HybridMultifractal(x, 0.2f, 0.58f);
        // Raw values of 0.6 or more all end up as 1 after the clamp, so results lie in [0, 1].
        temp /= 0.6f; //Normalize    
        // Clamp because the HybridMultifractal function will sometimes return inf
        temp = new Vector3(Mathf.Clamp01(temp.x), Mathf.Clamp01(temp.y), Mathf.Clamp01(temp.z));
        return temp;
    }

    /// Get a smoothed random float value.
    /// The speed is 100x greater than the x value.
    public static float Get(float speed)
    {
        float x = Time.time * 0.01f * speed;
        float temp = Get().HybridMultifractal(x, 15.7f, 0.58f);
        temp /= 0.6f; //Normalize    

        // Clamp because the HybridMultifractal function will sometimes return inf
        temp = Mathf.Clamp01(temp);
        return temp;
    }

    /// <summary>
    /// Created once and shared, so callers with equal time and speed get equal values.
    /// </summary>
    static FractalNoise Get()
    {
        if (s_Noise == null)
            s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
        return s_Noise;
    }
}
