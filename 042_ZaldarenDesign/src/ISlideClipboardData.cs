namespace Zaldaren.Design;

/// <summary>
/// Slides copied to the clipboard with the project data they need.
/// </summary>
public interface ISlideClipboardData : ISlideBaseClipboardData<ISlide>
{
}
