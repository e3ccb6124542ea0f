/*
 * Declares a factory for character gallery buttons. Expression, pose and perspective buttons each
 * receive a selection notifier, an illustrated configuration and a content dimension. Only the
 * perspective button also takes an enabled flag. The unavailable button takes a configuration and
 * an image, with no notifier.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters.UI
{
    public interface ICharacterGalleryButtonFactory
    {
        ICharacterGalleryButton CreateIllustratedCharacterExpressionButton(
            ICharacterSelectionNotifier notifier,
            IIllustratedCharacterConfiguration configuration,
            int contentDimension);

        ICharacterGalleryButton CreateIllustratedCharacterPoseButton(
            ICharacterSelectionNotifier notifier,
            IIllustratedCharacterConfiguration configuration,
            int contentDimension);

        ICharacterGalleryButton CreateIllustratedCharacterPerspectiveButton(
            ICharacterSelectionNotifier notifier,
            IIllustratedCharacterConfiguration configuration,
            int contentDimension,
            bool isEnabled);

        ICharacterGalleryButton CreateCharacterUnavailableButton(
            ICharacterConfiguration characterConfiguration,
            IImageContainer unvailableImage);
    }
}
