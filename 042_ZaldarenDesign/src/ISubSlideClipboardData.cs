namespace Zaldaren.Design;

/// <summary>
/// Slide layers copied to the clipboard with the project data they need.
/// </summary>
public interface ISubSlideClipboardData : ISlideBaseClipboardData<ISubSlide>
{
}
