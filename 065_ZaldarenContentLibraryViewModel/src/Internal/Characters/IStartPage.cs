/*
 * Gives the page a browser opens on.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters;

internal interface IStartPage
{
    ContentLibrary.ViewModel.Characters.Page Page { get; }
}
