/*
 * Pairs layer bit masks with the matching layer indexes; each mask is one shifted left by its
 * index, as Enemy = 1 << 13 matches index 13.
 */
using UnityEngine;

public enum GameLayermask
{
    Default = 1 << 0,
    Character = 1 << 8,
    Terrain = 1 << 9,
    Friend = 1 << 12,
    Light = 1 << 14,
    Enemy = 1 << 13, 
}
public static class GameLayerConst
{
    public const int Character = 8;
    public const int Terrain = 9;
    public const int Friend = 12;
    public const int Enemy = 13;
    public const int Light = 14;
}
