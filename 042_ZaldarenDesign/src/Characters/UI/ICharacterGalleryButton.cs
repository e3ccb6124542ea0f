/*
 * Declares a gallery button that tests for a matching configuration and can be selected or
 * deselected.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters.UI
{
    public interface ICharacterGalleryButton
    {
        bool Matches(ICharacterConfiguration other);
        void Select();
        void Deselect();
    }
}
