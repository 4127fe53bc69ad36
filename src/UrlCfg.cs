/// <summary>
/// 地址配置
/// </summary>
public class UrlCfg
{
}
