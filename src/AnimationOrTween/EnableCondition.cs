/*
 * EnableCondition defaults to DoNothing at zero; EnableThenPlay is one.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
    }
}
