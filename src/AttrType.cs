/*
 * Names three attribute kinds, Len, SpeedUp and SpeedDown, valued 0, 1 and 2.
 */
using UnityEngine;

public enum AttrType
{
    Len = 0,
    SpeedUp,
    SpeedDown
}
