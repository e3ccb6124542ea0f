/*
 * Ribbon chunk that groups quiz settings under the shared Options label; it becomes visible and
 * enabled once Initialize runs.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Localization;
using Zaldaren.Model;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides.ResultSlides;

internal sealed class RibbonChunkQuizSettingsOptionsCommand : RibbonChunkCommand, IInitializable
{
    [Resource(typeof(Zaldaren.Resources.Properties.Resources), nameof(Zaldaren.Resources.Properties.Resources.Options))]
    public override string Text => Zaldaren.Resources.Properties.Resources.Options;

    /// <summary>
    /// Sets both flags without any condition, so the chunk is never hidden or disabled from this
    /// class.
    /// </summary>
    public void Initialize()
    {
        Visible = true;
        Enabled = true;
    }
}
