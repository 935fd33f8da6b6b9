/*
 * Each DisableCondition equals the matching Direction value, so integer comparisons line up;
 * DoNotDisable shares Toggle's zero.
 */
using UnityEngine;
using AnimationOrTween;

namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = (int)Direction.Reverse,
        DoNotDisable = (int)Direction.Toggle,
        DisableAfterForward = (int)Direction.Forward,
    }
}
