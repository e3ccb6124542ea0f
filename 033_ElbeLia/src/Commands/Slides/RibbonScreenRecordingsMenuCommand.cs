/*
 * Menu entry that starts a screen recording. It inherits all of StartRecordingCommand's behaviour
 * and adds its own label, tooltip and 16-pixel image.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonScreenRecordingsMenuCommand : StartRecordingCommand
{
    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RecordScreenEllipses))]
    public override string Text => ElbeLia.Properties.Resources.RecordScreenEllipses;

    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RecordScreenToolTip))]
    public override string ToolTipTitle => ElbeLia.Properties.Resources.RecordScreenToolTip;

    /// <summary>
    /// The constructor is private, so nothing outside this class can call it directly.
    /// </summary>
    private RibbonScreenRecordingsMenuCommand()
    {
        Image = SR.GetSharedImage(SharedImages.StoryboardInsertObject16Color);
    }
}
