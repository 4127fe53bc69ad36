/// <summary>
/// 运行模式, the values of AppStart.RunMode.
/// </summary>
public class RunMode
{
    /// <summary>
    /// The standalone develop mode, with no platform SDK.
    /// </summary>
    public const int Independent = 0;
}
