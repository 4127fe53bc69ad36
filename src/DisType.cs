/// <summary>
/// Lists two kinds, Exception at 0 and Disconnect at 1.
/// </summary>
public enum DisType
{
    Exception,
    Disconnect
}
