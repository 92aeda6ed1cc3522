using UnityEngine;
using Xunit;

public class CurveTests
{
    [Fact]
    public void Job19_GenerateCurveBuildsEachNamedCurveAndNullForOthers()
    {
        Assert.Equal(0.3f, AnimationCurveGenerator.GenerateCurve("Lineal").Evaluate(0.3f), 3);
        Assert.Equal(0.25f, AnimationCurveGenerator.GenerateCurve("Cuadratic", 2).Evaluate(0.5f), 2);
        Assert.Equal(0.5f, AnimationCurveGenerator.GenerateCurve("Sqrt", 2).Evaluate(0.25f), 2);
        Assert.Equal(0.156f, AnimationCurveGenerator.GenerateCurve("EaseInOut").Evaluate(0.25f), 2);
        Assert.Equal(Mathf.Sin(0.01f * 360) * 57.295776f, AnimationCurveGenerator.GenerateCurve("Sin").Evaluate(0.01f), 3);
        Assert.Equal(57.295776f, AnimationCurveGenerator.GenerateCurve("Cos").Evaluate(0f), 3);
        Assert.Equal(Mathf.Tan(0.02f * 360) * 57.295776f, AnimationCurveGenerator.GenerateCurve("Tan").Evaluate(0.02f), 2);
        Assert.Null(AnimationCurveGenerator.GenerateCurve("Unknown"));
        Assert.Null(AnimationCurveGenerator.GenerateCurve("lineal"));
    }
}
