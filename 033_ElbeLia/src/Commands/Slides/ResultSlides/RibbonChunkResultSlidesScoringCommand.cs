/*
 * Ribbon chunk on the result slides ribbon, labelled with the Scoring resource string; Initialize
 * shows and enables it.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Localization;
using Zaldaren.Model;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides.ResultSlides;

internal sealed class RibbonChunkResultSlidesScoringCommand : RibbonChunkCommand, IInitializable
{
    [Resource(typeof(Properties.Resources), nameof(Properties.Resources.Scoring))]
    public override string Text => Properties.Resources.Scoring;

    /// <summary>
    /// Both flags are set true here and nothing in this class changes them later.
    /// </summary>
    public void Initialize()
    {
        Visible = true;
        Enabled = true;
    }
}
