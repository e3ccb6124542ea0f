/*
 * Menu variant of the screen recorder command. It replaces the label with the ellipsis text and
 * uses a 16-pixel image, and all recording behaviour is inherited.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonScreenRecorder2MenuCommand :
    RibbonScreenRecorder2Command
{
    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RecordScreenEllipses))]
    public override string Text => ElbeLia.Properties.Resources.RecordScreenEllipses;

    internal RibbonScreenRecorder2MenuCommand()
    {
        // Assigned after the base constructor, so this image replaces any image the base sets.
        Image = SR.GetSharedImage(SharedImages.NewScreenRecording16Color);
    }
}
