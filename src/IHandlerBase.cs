/// <summary>
/// A handler that shows its data; DoDataExchange refreshes what is on screen from its fields.
/// </summary>
public interface IHandlerBase
{
    void DoDataExchange();
}
