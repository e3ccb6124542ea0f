/*
 * Adds a page change request to the base Accept and Cancel commands for the character browser.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

public interface INotifier : ContentLibrary.ViewModel.INotifier
{
    void ChangePage(Page newPage);
}
