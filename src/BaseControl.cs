/// <summary>
/// 模块控制基类
/// Module control, one instance per type through Singleton&lt;T&gt;.Instance; Init registers its
/// network listeners.
/// </summary>
public class BaseControl<T> where T : new()
{
    public virtual void Init()
    {
        NetListener();
    }

    protected virtual void NetListener()
    {
    }
}
