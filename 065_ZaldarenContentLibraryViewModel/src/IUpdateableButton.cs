namespace Zaldaren.ContentLibrary.ViewModel;

using Zaldaren.Windows.Forms.ViewModel;

/// <summary>
/// A button of the browser whose text and visibility follow the view model: Updated tells the view
/// to read them again.
/// </summary>
public interface IUpdateableButton : IButton, IUpdateable
{
}
