/*
 * Declares a yes/no confirmation that is shown with a title and a text before a deletion.
 */
using Zaldaren.Configuration;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    internal interface IDeleteConfirmation
    {
        bool Confirm(string title, string text);
    }
}
