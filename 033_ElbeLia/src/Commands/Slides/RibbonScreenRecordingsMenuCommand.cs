using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Slides;

/// <summary>
/// Menu item that starts a screen recording, using the record-screen text and tooltip.
/// </summary>
internal sealed class RibbonScreenRecordingsMenuCommand : StartRecordingCommand
{
    [Resource(typeof(Storyline.Properties.Resources), nameof(Storyline.Properties.Resources.RecordScreenEllipses))]
    public override string Text => Storyline.Properties.Resources.RecordScreenEllipses;

    [Resource(typeof(Storyline.Properties.Resources), nameof(Storyline.Properties.Resources.RecordScreenToolTip))]
    public override string ToolTipTitle => Storyline.Properties.Resources.RecordScreenToolTip;

    private RibbonScreenRecordingsMenuCommand()
    {
        Image = SR.GetSharedImage(SharedImages.StoryboardInsertObject16Color);
    }
}
