namespace Zaldaren.Wpf;

/// <summary>
/// The tray icon's handling: made when the app starts, it brings the window forward on a click.
/// </summary>
public interface INotificationArea
{
}
