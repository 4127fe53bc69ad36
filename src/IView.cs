/// <summary>
/// Screen layers as single-bit flags from 0x02 to 0x40 with None at zero, then the view contract
/// that receives messages and a two-value view kind.
/// </summary>
public enum ViewLayer
{
    None = 0x00,
    ///场景ui界面
    BaseUI = 0x02,
    ///两层界面
    UI2 = 0x04,
    ///顶层界面（如提示信息，可以挡住界面的操作）
    TopUI = 0x08,
    ///消息层：系统提示之类的时时更新内容的信息
    MessageUI = 0x10,
    ///UIModel
    UIModel = 0x20,
    ///角色层
    Character = 0x40
}
public interface IView
{
    void OnMessage(IMessage message);
}

public enum ViewType
{
    NormalView,
    MainView
}
