/*
 * Ribbon chunk command labelled with the Styles resource and the style-gallery stock image. Its
 * OnExecute is sealed and empty, so invoking it has no effect.
 */
namespace Zaldaren.Design.Characters.Commands;

using Design.Commands.Ribbon;
using Resources;

internal sealed class RibbonChunkCharacterStylesCommand : RibbonChunkCommand
{
    public override string Text => Properties.Resources.Styles;

    internal RibbonChunkCharacterStylesCommand() => Image = StockResources.GetSharedImage(StockImages.StyleGallery);

    protected sealed override void OnExecute(params object[] values) { }
}
