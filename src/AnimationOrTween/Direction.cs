/*
 * Direction gives play direction a sign: Reverse -1, Toggle 0, Forward 1.
 */
using AnimationOrTween;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
