/// <summary>
/// 模块数据基类
/// Module data, one instance per type through Singleton&lt;T&gt;.Instance.
/// </summary>
public class BaseModel<T> where T : new()
{
}
