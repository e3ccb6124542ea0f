/*
 * Command that ends the current screen recording by calling Finish on the shared
 * StorylineScreenRecording instance. It uses the same text for label and tooltip and is always
 * visible and enabled.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Capture.Recording;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class StopRecordingCommand : BaseCommand
{
    internal StopRecordingCommand()
    {
    }

    public override string Text => Resources.StopRecording;

    public override string ToolTipTitle => Resources.StopRecording;

    protected override void OnExecute(params object[] values) => StorylineScreenRecording.Instance.Finish();

    protected override void OnUpdate() => Visible = Enabled = true;
}
