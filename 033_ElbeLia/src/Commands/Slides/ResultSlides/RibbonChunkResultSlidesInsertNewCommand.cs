using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Localization;
using Zaldaren.Model;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides.ResultSlides;

/// <summary>
/// Ribbon group header for result-slide insert commands. It is always visible and enabled after
/// initialization.
/// </summary>
internal sealed class RibbonChunkResultSlidesInsertNewCommand : RibbonChunkCommand, IInitializable
{
    [Resource(typeof(Zaldaren.Design.Properties.Resources), nameof(Zaldaren.Design.Properties.Resources.Insert))]
    public override string Text => Design.Properties.Resources.Insert;

    public void Initialize()
    {
        Visible = true;
        Enabled = true;
    }
}
