/// <summary>
/// Shares one T per closed generic type, created once by the static field initializer.
/// </summary>
public class Singleton<T> where T : new()
{
    protected Singleton() { }

    private static T instance = default(T) == null ? new T() : default(T);
    public static T Instance
    {
        get
        {
            return instance;
        }
    }
}
