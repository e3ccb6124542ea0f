using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.Design.Characters.UI;
using ContentLibrary.ViewModel.Characters;
using ThreeSixty.Model;
using Windows.Forms.Ribbon;

internal sealed class IllustratedCharacterPerspectivesGalleryProvider(Func<IIllustratedCharacterConfiguration> getCurrentConfigurationFunc, Func<IImageContainer> unavailableImageFunc, ICharacterFactory characterFactory, ICharacterGalleryButtonFactory buttonFactory, ICharacterConfigurationFactory configurationFactory, IRibbonPopupGalleryWrapper galleryWrapper, Size galleryViewportSize, int buttonContentSize) : CharacterGalleryProvider<IIllustratedCharacterConfiguration>(getCurrentConfigurationFunc, unavailableImageFunc, characterFactory, buttonFactory, configurationFactory, galleryWrapper, galleryViewportSize, buttonContentSize)
{
    /// <summary>
    /// Rebuilt when the character changes or the pose changes the perspectives it is drawn in,
    /// since that decides which perspective buttons are enabled.
    /// </summary>
    protected override bool IsObsolete
    {
        get
        {
            // Other pose changes keep the gallery because the previews use the neutral pose.
            return base.IsObsolete ||
                   !getCurrentConfigurationFunc().CharacterId.Equals(characterConfiguration.CharacterId, StringComparison.OrdinalIgnoreCase) ||
                   Perspectives.Any(perspective => getCurrentConfigurationFunc().Pose.SupportsRendered(perspective) != characterConfiguration.Pose.SupportsRendered(perspective));
        }
    }

    private static readonly IllustratedCharacterPerspective[] Perspectives =
        [IllustratedCharacterPerspective.Front, IllustratedCharacterPerspective.Right, IllustratedCharacterPerspective.Left];

    /// <summary>
    /// Always three buttons, front, right and left, with the neutral expression and pose, so they
    /// differ only in viewing angle; a button is enabled when the current pose is drawn that way.
    /// </summary>
    protected override IEnumerable<ICharacterGalleryButton> CreateButtons() =>
        Perspectives.Select(perspective => buttonFactory.CreateIllustratedCharacterPerspectiveButton(this,
            configurationFactory.CreateIllustrated(characterConfiguration.CharacterId,
                IllustratedCharacterExpression.Neutral, IllustratedCharacterPose.Neutral, perspective),
            ButtonContentSize, getCurrentConfigurationFunc().Pose.SupportsRendered(perspective)));
}
