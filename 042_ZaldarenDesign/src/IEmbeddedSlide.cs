namespace Zaldaren.Design;

/// <summary>
/// A slide embedded in a shape (such as the slide behind a 360-degree image): it keeps its own
/// timing and navigation settings rather than its root slide's.
/// </summary>
public interface IEmbeddedSlide : ISlide
{
}
