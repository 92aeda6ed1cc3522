/*
 * Checks one sample value for each curve name the generator knows, and that any other name, even
 * one differing only in case, gives null.
 */
using Xunit;

public class CurveTests
{
    [Fact]
    public void Job19_GenerateCurveBuildsEachNamedCurveAndNullForOthers()
    {
        Assert.Equal(0.3f, AnimationCurveGenerator.GenerateCurve("Lineal").Evaluate(0.3f), 3);
        Assert.Equal(0.25f, AnimationCurveGenerator.GenerateCurve("Cuadratic", 2).Evaluate(0.5f), 2);
        Assert.Equal(0.5f, AnimationCurveGenerator.GenerateCurve("Sqrt", 2).Evaluate(0.25f), 2);
        // 0.156 is the smoothstep 3t² − 2t³ of two flat-tangent keys at t = 0.25: 0.1875 − 0.03125
        // = 0.15625.
        Assert.Equal(0.156f, AnimationCurveGenerator.GenerateCurve("EaseInOut").Evaluate(0.25f), 2);
        // Sin, Cos and Tan run over one turn, 0 to 360 degrees.
        Assert.Equal(1, AnimationCurveGenerator.GenerateCurve("Sin").Evaluate(0.25f), 2);
        // Half the turn is 180°, where cos is −1; 0.125 below is 45°, where tan is 1.
        Assert.Equal(-1, AnimationCurveGenerator.GenerateCurve("Cos").Evaluate(0.5f), 2);
        Assert.Equal(1, AnimationCurveGenerator.GenerateCurve("Tan").Evaluate(0.125f), 2);
        Assert.Null(AnimationCurveGenerator.GenerateCurve("Unknown"));
        Assert.Null(AnimationCurveGenerator.GenerateCurve("lineal"));
    }
}
