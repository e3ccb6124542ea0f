/*
 * Declares a factory that builds a form around a character browser model.
 */
using Zaldaren.Model;
using Zaldaren.ContentLibrary.ViewModel.Characters;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal interface ICharacterFormFactory
    {
        IForm Create(ICharacterBrowserModel viewModel);
    }
}
