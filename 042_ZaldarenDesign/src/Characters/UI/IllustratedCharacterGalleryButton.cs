/*
 * Base for illustrated gallery buttons. By default it shows a headshot at the HeadBitmap372 cache
 * size, cached under a key built from configuration, crop and item type, and rendered from
 * character id, expression and perspective.
 */
using System.IO;

namespace Zaldaren.Design.Characters.UI;
using ContentLibrary.ViewModel;
using ContentLibrary.ViewModel.Characters;
using ContentLibrary.ViewModel.Internal;
using ThreeSixty.Model;

internal abstract class IllustratedCharacterGalleryButton : CharacterGalleryButton<IIllustratedCharacterConfiguration>
{
    protected virtual CropType CropType => CropType.Headshot;

    protected virtual CacheItemType CacheItemType => CacheItemType.HeadBitmap372;

    /// <summary>
    /// Subclasses can override CropType and CacheItemType, so the key keeps full-body and head
    /// images of one configuration apart.
    /// </summary>
    protected override string CachedItemKey => cacheKeyCalculator.Calculate(characterConfiguration, CropType, CacheItemType);

    protected IllustratedCharacterGalleryButton(ICharacterSelectionNotifier notifier, IIllustratedCharacterConfiguration characterConfiguration, ICharacterFactory characterFactory, ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, string text, int contentDimension) : base(notifier, characterConfiguration, characterFactory, cacheFactory, cacheKeyCalculator, text, contentDimension)
    {
    }

    /// <summary>
    /// Pose is not passed, so configurations that differ only in pose render the same head image.
    /// </summary>
    protected override Stream Render() => characterFactory.IllustratedCharacterRenderer.RenderHeadBitmap(characterConfiguration.CharacterId, characterConfiguration.Expression, characterConfiguration.Perspective, CacheItemType.GetMaxDimension());
}
