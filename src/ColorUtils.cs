/*
 * Holds colour tags in bracketed hex form and wraps text as tag, text, then "[-]", e.g.
 * GetColorStr("Hi", GREEN) gives "[89f64f]Hi[-]".
 */
using UnityEngine;

public static class ColorUtils
{

    public const string WHITE = "[ffffff]";
    public const string GREEN = "[89f64f]";

    public const string COLOR_NAME_YELLOW = "[f6ff00]";
    public const string COLOR_NAME_GREEN = "[83db8a]";
    public const string COLOR_NAME_BLUE = "[0bffff]";
    public const string COLOR_NAME_RED = "[ff4e00]";
    public const string COLOR_RANK_OTHER = "[A2BECC]";

    public static string GetColorStr(string text, string color)
    {
        return color + text + "[-]";
    }
}
