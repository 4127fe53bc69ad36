using UnityEngine;

/// <summary>
/// 音效类型
/// </summary>
public enum ButtonClickSoundType
{
    /// <summary>
    /// None comes first, so the default value plays no sound.
    /// </summary>
    None,
    Weak,
    Middle,
    Strong,
    Open,
    Close
}
