/*
 * Declares a single callback that takes the chosen character configuration.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters.UI
{
    public interface ICharacterSelectionNotifier
    {
        void NotifySelected(ICharacterConfiguration configuration);
    }
}
