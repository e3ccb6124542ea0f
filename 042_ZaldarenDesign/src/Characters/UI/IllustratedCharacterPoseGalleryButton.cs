/*
 * Gallery button for one pose, shown as a full-body image instead of a headshot. It overrides the
 * crop to Full and the cache item type to FullBitmap512, and takes its label from the pose name
 * for a full crop.
 */
using System.ComponentModel;

namespace Zaldaren.Design.Characters.UI;
using ContentLibrary.ViewModel;
using ContentLibrary.ViewModel.Characters;
using ContentLibrary.ViewModel.Internal;
using System.IO;
using ThreeSixty.Model;

[ToolboxItem(false)]
internal sealed class IllustratedCharacterPoseGalleryButton : IllustratedCharacterGalleryButton
{
    protected override CropType CropType => CropType.Full;

    protected override CacheItemType CacheItemType => CacheItemType.FullBitmap512;

    internal IllustratedCharacterPoseGalleryButton(ICharacterSelectionNotifier notifier, IIllustratedCharacterConfiguration illustratedCharacterConfiguration, ICharacterFactory characterFactory, ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, int contentDimension) : base(notifier, illustratedCharacterConfiguration, characterFactory, cacheFactory, cacheKeyCalculator, characterFactory.IllustratedCharacterFactory.GetName(illustratedCharacterConfiguration.Pose, CropType.Full), contentDimension)
    {
    }

    /// <summary>
    /// Matches on pose alone. A non-illustrated configuration makes the cast throw.
    /// </summary>
    public override bool Matches(ICharacterConfiguration other) => characterConfiguration.Pose.Equals(((IIllustratedCharacterConfiguration)other).Pose);

    /// <summary>
    /// Unlike the base head render, pose and crop are passed, so each pose renders its own image,
    /// bounded by the FullBitmap512 maximum dimension.
    /// </summary>
    protected override Stream Render() => characterFactory.IllustratedCharacterRenderer.RenderBitmap(characterConfiguration.CharacterId, characterConfiguration.Expression, characterConfiguration.Pose, characterConfiguration.Perspective, CropType, CacheItemType.GetMaxDimension());
}
