/*
 * Divides width by height; a zero height gives infinity or NaN, not an exception.
 */
using UnityEngine;

public static class AspectRatio
{
    public static float GetAspectRatio(float x, float y)
    {
        return x / y;
    }
}
