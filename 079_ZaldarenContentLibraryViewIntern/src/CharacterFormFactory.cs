/*
 * Creates the character library window for a view model and returns it as an IForm.
 */
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class CharacterFormFactory : ICharacterFormFactory
{
    public IForm Create(ICharacterBrowserModel viewModel)
    {
        return new CharacterBrowser(viewModel);
    }
}
