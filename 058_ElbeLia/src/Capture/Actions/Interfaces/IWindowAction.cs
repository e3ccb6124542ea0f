namespace ElbeLia.Capture.Actions.Interfaces;

/// <summary>
/// A step of a window (a window or tooltip that opened, a page that loaded) rather than of a
/// control: not interactive, shown as a still with the cursor and a caption.
/// </summary>
public interface IWindowAction : IAction
{
}
