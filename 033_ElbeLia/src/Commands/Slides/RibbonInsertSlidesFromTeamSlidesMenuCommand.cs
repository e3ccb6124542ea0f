/*
 * Menu variant of the team slides command with its own label and a 16x16 image. It shares the
 * parent's popup and execute behaviour.
 */
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonInsertSlidesFromTeamSlidesMenuCommand : RibbonInsertSlidesFromTeamSlidesCommand
{
    [Resource(typeof(Properties.Resources), nameof(ElbeLia.Properties.Resources.RibbonTeamSlidesMenuCommandText))]
    public override string Text => ElbeLia.Properties.Resources.RibbonTeamSlidesMenuCommandText;

    /// <summary>
    /// Passes the small image through the protected base constructor instead of overwriting Image
    /// afterwards.
    /// </summary>
    [Resource(typeof(SharedImages), nameof(Shared.Properties.Resources.TeamSlidesColor16x16))]
    public RibbonInsertSlidesFromTeamSlidesMenuCommand() : base(Shared.Properties.Resources.TeamSlidesColor16x16)
    {
    }
}
