namespace Zaldaren.Model;

/// <summary>
/// A slide layer, as the timeline and triggers tell it from a slide.
/// </summary>
public interface ISubSlideModel
{
}
