namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// The browser window's accept and cancel: what asks for them and what is told of them.
/// </summary>
public interface IWindowState : INotifier, INotifications
{
}
