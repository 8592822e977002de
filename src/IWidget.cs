/// <summary>
/// Marks a component that is a piece of a screen rather than a scene or popup of its own.
/// </summary>
public interface IWidget
{
}
