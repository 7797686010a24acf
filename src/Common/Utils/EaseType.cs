namespace Common.Utils
{
    /// <summary>
    /// Shapes of Easing.Ease. In eases start slowly, Out eases end slowly, InOut do both; Back
    /// eases overshoot a little: InBack first moves back, OutBack goes past the end and returns.
    /// </summary>
    public enum EaseType
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InSine,
        OutSine,
        InOutSine,
        InBack,
        OutBack,
        InOutBack
    }
}
