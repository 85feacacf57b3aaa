// Stand-in for the Mathfx helper script (Unify community wiki): interpolation with easing.
using UnityEngine;

public static class Mathfx
{
    // Lerp eased in and out along the Hermite curve 3t^2 - 2t^3.
    public static float Hermite(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
    }
}
