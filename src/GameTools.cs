using UnityEngine.EventSystems;

/// <summary>
/// 游戏工具
/// </summary>
public class GameTools
{
    /// <summary>
    /// Whether the pointer is over a UI object.
    /// </summary>
    public static bool IsOnUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
