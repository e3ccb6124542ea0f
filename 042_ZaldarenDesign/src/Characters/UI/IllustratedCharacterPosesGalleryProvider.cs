/*
 * Supplies the pose gallery: one button per pose the factory lists for the stored perspective.
 * Each button pairs that pose with the stored character id, expression and perspective.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace Zaldaren.Design.Characters.UI;
using ContentLibrary.ViewModel.Characters;
using ThreeSixty.Model;
using Windows.Forms.Ribbon;

internal sealed class IllustratedCharacterPosesGalleryProvider(Func<IIllustratedCharacterConfiguration> getCurrentConfigurationFunc, Func<IImageContainer> unavailableImageFunc, ICharacterFactory characterFactory, ICharacterGalleryButtonFactory buttonFactory, ICharacterConfigurationFactory configurationFactory, IRibbonPopupGalleryWrapper galleryWrapper, Size galleryViewportSize, int buttonContentSize) : CharacterGalleryProvider<IIllustratedCharacterConfiguration>(getCurrentConfigurationFunc, unavailableImageFunc, characterFactory, buttonFactory, configurationFactory, galleryWrapper, galleryViewportSize, buttonContentSize)
{
    /// <summary>
    /// The gallery is stale when the base says so, or when the current character id (ignoring
    /// case), expression or perspective differs. Each full-figure preview shows that expression and
    /// perspective, and the pose list depends on perspective. A changed pose alone keeps the
    /// gallery.
    /// </summary>
    protected override bool IsObsolete
    {
        get
        {
            var config = getCurrentConfigurationFunc();
            return base.IsObsolete || !config.CharacterId.Equals(characterConfiguration.CharacterId, StringComparison.OrdinalIgnoreCase) || config.Expression != characterConfiguration.Expression || config.Perspective != characterConfiguration.Perspective;
        }
    }

    protected override IEnumerable<ICharacterGalleryButton> CreateButtons() => characterFactory.IllustratedCharacterFactory.GetPoses(characterConfiguration.Perspective).Select(pose => buttonFactory.CreateIllustratedCharacterPoseButton(this, configurationFactory.CreateIllustrated(characterConfiguration.CharacterId, characterConfiguration.Expression, pose, characterConfiguration.Perspective), ButtonContentSize));
}
