namespace Zaldaren.Model;

/// <summary>
/// Marks the animated mouse cursor shapes of screen recordings, which do not become dials.
/// </summary>
public interface IMouseCursor
{
}
