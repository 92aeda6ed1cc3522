/*
 * Builds an AnimationCurve over 0..1 from a shape name. Linear and EaseInOut use Unity's built-in
 * curves; the other shapes add a key every 0.01 by sampling a function. Names must match exactly,
 * and any other string returns null.
 */
using UnityEngine;

public static class AnimationCurveGenerator
{
    /// <summary>
    /// index is the exponent for Cuadratic and the root degree for Sqrt. With the default of 2,
    /// these give i squared and the square root of i.
    /// </summary>
    public static AnimationCurve GenerateCurve(string curveType, int index = 2)
    {
        AnimationCurve animationCurve = null;

        switch(curveType)
        {
            case "Lineal":
                {
                    animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
                }
                break;
            case "Cuadratic":
                {
                    animationCurve = new AnimationCurve();
                    // i is built by adding 0.01f repeatedly, so keys sit only near each hundredth,
                    // and rounding decides whether a key lands exactly on 1. With index 2, the key
                    // near 0.5 has a value near 0.25.
                    for(float i = 0f; i <= 1f; i += 0.01f)
                    {
                        animationCurve.AddKey(i, Mathf.Pow(i, index));
                    }
                }
                break;
            case "Sqrt":
                {
                    animationCurve = new AnimationCurve();
                    for(float i = 0f; i <= 1f; i += 0.01f)
                    {
                        // Raises i to 1/index. With index 2, the key near 0.25 gets about 0.5, so
                        // the curve rises steeply at first and flattens toward 1.
                        animationCurve.AddKey(i, Mathf.Pow(i, 1f/index));
                    }
                }
                break;
            case "EaseInOut":
                {
                    animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
                }
                break;
            case "Sin":
                {
                    animationCurve = new AnimationCurve();
                    for(float i = 0f; i <= 1f; i += 0.01f)
                    {
                        // Mathf.Sin takes radians, so i*360 degrees is turned into radians: one
                        // period over 0..1. The same applies to Cos and Tan below.
                        animationCurve.AddKey(i, Mathf.Sin(i*360*Mathf.Deg2Rad));
                    }
                }
                break;
            case "Cos":
                {
                    animationCurve = new AnimationCurve();
                    for(float i = 0f; i <= 1f; i += 0.01f)
                    {
                        animationCurve.AddKey(i, Mathf.Cos(i*360*Mathf.Deg2Rad));
                    }
                }
                break;
            case "Tan":
                {
                    animationCurve = new AnimationCurve();
                    for(float i = 0f; i <= 1f; i += 0.01f)
                    {
                        // Tangent grows to very large magnitudes near i = 0.25 and 0.75 (90 and
                        // 270 degrees), so these keys can dwarf the rest of the curve.
                        animationCurve.AddKey(i, Mathf.Tan(i*360*Mathf.Deg2Rad));
                    }
                }
                break;
        }

        // Null when curveType matched no case, so callers must check before using the result.
        return animationCurve;
    }
}
