/// <summary>
/// Contract for a message: a read-only Name plus a settable Body and Type.
/// </summary>
public interface IMessage
{
    string Name
    {
        get;
    }
    object Body
    {
        get;
        set;
    }
    string Type
    {
        get;
        set;
    }
    string ToString();
}
