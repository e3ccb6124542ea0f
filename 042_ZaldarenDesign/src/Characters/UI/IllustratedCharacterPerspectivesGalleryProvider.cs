using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design.Characters.UI;
using ContentLibrary.ViewModel.Characters;
using ThreeSixty.Model;
using Windows.Forms.Ribbon;

internal sealed class IllustratedCharacterPerspectivesGalleryProvider(Func<IIllustratedCharacterConfiguration> getCurrentConfigurationFunc, Func<IImageContainer> unavailableImageFunc, ICharacterFactory characterFactory, ICharacterGalleryButtonFactory buttonFactory, ICharacterConfigurationFactory configurationFactory, IRibbonPopupGalleryWrapper galleryWrapper, Size galleryViewportSize, int buttonContentSize) : CharacterGalleryProvider<IIllustratedCharacterConfiguration>(getCurrentConfigurationFunc, unavailableImageFunc, characterFactory, buttonFactory, configurationFactory, galleryWrapper, galleryViewportSize, buttonContentSize)
{
    /// <summary>
    /// Rebuilt when the character changes or the pose moves into or out of Fallen, since that
    /// decides which perspective buttons are enabled.
    /// </summary>
    protected override bool IsObsolete
    {
        get
        {
            // Other pose changes keep the gallery because the previews use no pose.
            return base.IsObsolete ||
                   !getCurrentConfigurationFunc().CharacterId.Equals(characterConfiguration.CharacterId, StringComparison.OrdinalIgnoreCase) ||
                   (getCurrentConfigurationFunc().Pose == IllustratedCharacterPose.Fallen && characterConfiguration.Pose != IllustratedCharacterPose.Fallen) ||
                   (getCurrentConfigurationFunc().Pose != IllustratedCharacterPose.Fallen && characterConfiguration.Pose == IllustratedCharacterPose.Fallen);
        }
    }

    /// <summary>
    /// Always three buttons, front, right and back, with no expression or pose, so they differ only
    /// in viewing angle.
    /// </summary>
    protected override IEnumerable<ICharacterGalleryButton> CreateButtons() 
    {
        return
        [
            buttonFactory.CreateIllustratedCharacterPerspectiveButton(this,
                configurationFactory.CreateIllustrated(characterConfiguration.CharacterId,
                    IllustratedCharacterExpression.None, IllustratedCharacterPose.None, IllustratedCharacterPerspective.FrontFacing),
                ButtonContentSize, true),
            buttonFactory.CreateIllustratedCharacterPerspectiveButton(this,
                configurationFactory.CreateIllustrated(characterConfiguration.CharacterId,
                    IllustratedCharacterExpression.None, IllustratedCharacterPose.None, IllustratedCharacterPerspective.RightFacing),
                ButtonContentSize, getCurrentConfigurationFunc().Pose != IllustratedCharacterPose.Fallen),
            buttonFactory.CreateIllustratedCharacterPerspectiveButton(this,
                configurationFactory.CreateIllustrated(characterConfiguration.CharacterId,
                    IllustratedCharacterExpression.None, IllustratedCharacterPose.None, IllustratedCharacterPerspective.BackFacing),
                ButtonContentSize, true)
        ];
    }
}
