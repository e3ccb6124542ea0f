/*
 * Supplies the expression gallery: one button per expression the illustrated character factory
 * lists. Each button uses the gallery's stored configuration with only the expression replaced.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace Zaldaren.Design.Characters.UI;
using ContentLibrary.ViewModel.Characters;
using ThreeSixty.Model;
using Windows.Forms.Ribbon;

internal sealed class IllustratedCharacterExpressionsGalleryProvider(Func<IIllustratedCharacterConfiguration> getCurrentConfigurationFunc, Func<IImageContainer> unavailableImageFunc, ICharacterFactory characterFactory, ICharacterGalleryButtonFactory buttonFactory, ICharacterConfigurationFactory configurationFactory, IRibbonPopupGalleryWrapper galleryWrapper, Size galleryViewportSize, int buttonContentSize) : CharacterGalleryProvider<IIllustratedCharacterConfiguration>(getCurrentConfigurationFunc, unavailableImageFunc, characterFactory, buttonFactory, configurationFactory, galleryWrapper, galleryViewportSize, buttonContentSize)
{
    /// <summary>
    /// The gallery is stale when the base says so, or when the current character id (compared
    /// ignoring case) or perspective differs. A new expression or pose alone keeps it, because the
    /// head previews ignore pose.
    /// </summary>
    protected override bool IsObsolete
    {
        get
        {
            var config = getCurrentConfigurationFunc();
            return base.IsObsolete || !config.CharacterId.Equals(characterConfiguration.CharacterId, StringComparison.OrdinalIgnoreCase) || config.Perspective != characterConfiguration.Perspective;
        }
    }

    /// <summary>
    /// Character id, pose and perspective all come from the stored configuration.
    /// </summary>
    protected override IEnumerable<ICharacterGalleryButton> CreateButtons() => characterFactory.IllustratedCharacterFactory.GetExpressions().Select(expression => buttonFactory.CreateIllustratedCharacterExpressionButton(this, configurationFactory.CreateIllustrated(characterConfiguration.CharacterId, expression, characterConfiguration.Pose, characterConfiguration.Perspective), ButtonContentSize));
}
