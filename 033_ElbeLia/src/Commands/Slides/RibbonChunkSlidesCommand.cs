/*
 * Slide ribbon chunk with a clapperboard image; it replaces the base update entirely, so it is
 * both shown and enabled only when the Slides ribbon tab is supported.
 */
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Shared;
using ElbeLia.Commands.Slides;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonChunkSlidesCommand : RibbonChunkCommand
{
    public override string Text => Zaldaren.Resources.Properties.Resources.Slide;

    private RibbonChunkSlidesCommand()
    {
        Image = SR.GetSharedImage(SharedImages.Clapperboard);
    }

    protected override void OnUpdate()
    {
        Enabled = Visible = RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab;
    }
}
