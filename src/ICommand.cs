/// <summary>
/// Contract for a command that acts on one IMessage given to Execute.
/// </summary>
public interface ICommand
{
    void Execute(IMessage message);
}
