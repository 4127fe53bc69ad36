/// <summary>
/// 观察者关系
/// </summary>
public delegate void DataUpdateHandler(object sender, int code);
/// <summary>
/// Same as DataUpdateHandler, with an extra payload object.
/// </summary>
public delegate void DataUpdateHandlerWithParam(object sender, int code, object param);

/// <summary>
/// 界面主题类型
/// </summary>
public enum ThemeType
{
    None,
    /// <summary>
    /// 暗黑风格 黑色背景，蓝色发光描边
    /// </summary>
    Classic,
    /// <summary>
    /// 卡通风格 
    /// </summary>
    Youth
}
