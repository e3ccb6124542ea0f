/*
 * Gallery button for one perspective, labelled with the factory's name for it. The caller's
 * isEnabled flag decides whether it can be used, and it keeps the base headshot rendering.
 */
using System.ComponentModel;

namespace Zaldaren.Design.Characters.UI;

using ContentLibrary.ViewModel;
using ContentLibrary.ViewModel.Characters;
using ThreeSixty.Model;

[ToolboxItem(false)]
internal sealed class IllustratedCharacterPerspectiveGalleryButton : IllustratedCharacterGalleryButton
{
    internal IllustratedCharacterPerspectiveGalleryButton(ICharacterSelectionNotifier notifier, IIllustratedCharacterConfiguration illustratedCharacterConfiguration, ICharacterFactory characterFactory, ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, int contentDimension, bool isEnabled) : base(notifier, illustratedCharacterConfiguration, characterFactory, cacheFactory, cacheKeyCalculator, characterFactory.IllustratedCharacterFactory.GetName(illustratedCharacterConfiguration.Perspective), contentDimension) => Enabled = isEnabled;

    /// <summary>
    /// Matches on perspective alone. The other configuration must be illustrated, or the cast
    /// throws.
    /// </summary>
    public override bool Matches(ICharacterConfiguration other) => characterConfiguration.Perspective.Equals(((IIllustratedCharacterConfiguration)other).Perspective);
}
