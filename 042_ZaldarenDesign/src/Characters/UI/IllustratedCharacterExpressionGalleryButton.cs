/*
 * Gallery button for one expression, labelled with the factory's name for that expression and
 * rendered as a headshot by its base class.
 */
namespace Zaldaren.Design.Characters.UI;
using System.ComponentModel;
using ContentLibrary.ViewModel;
using ContentLibrary.ViewModel.Characters;
using ThreeSixty.Model;

[ToolboxItem(false)]
internal sealed class IllustratedCharacterExpressionGalleryButton : IllustratedCharacterGalleryButton
{
    internal IllustratedCharacterExpressionGalleryButton(ICharacterSelectionNotifier notifier, IIllustratedCharacterConfiguration illustratedCharacterConfiguration, ICharacterFactory characterFactory, ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, int contentDimension) : base(notifier, illustratedCharacterConfiguration, characterFactory, cacheFactory, cacheKeyCalculator, characterFactory.IllustratedCharacterFactory.GetName(illustratedCharacterConfiguration.Expression), contentDimension)
    {
    }

    /// <summary>
    /// Compares expressions only, so a configuration with another pose or perspective still
    /// matches. The other configuration must be illustrated, or the cast throws.
    /// </summary>
    public override bool Matches(ICharacterConfiguration other) => characterConfiguration.Expression.Equals(((IIllustratedCharacterConfiguration)other).Expression);
}
