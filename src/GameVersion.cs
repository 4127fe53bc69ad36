/// <summary>
/// 版本号
/// </summary>
public class GameVersion
{
}
