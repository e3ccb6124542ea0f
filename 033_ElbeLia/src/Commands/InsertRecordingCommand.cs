/*
 * Command that turns an imported recording into slides. OnExecute reads three values in order: the
 * recording, the import context and the progress reporter. InsertRecording stops early when the
 * context is null or cancelled; otherwise it hands over to CreateSlides. The command is visible
 * and enabled only while a story is loaded.
 */
using ElbeLia.Capture.Import;
using ElbeLia.Capture.Interfaces;
using Zaldaren.Threading;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
namespace ElbeLia.Commands;

public sealed class InsertRecordingCommand : BaseCommand
{
    internal InsertRecordingCommand()
    {
        Events = ProjectEvent.HistoryChanged;
    }

    public override string Text => Properties.Resources.InsertRecording;

    public override string ToolTipTitle => Properties.Resources.InsertRecording;

    protected override void OnExecute(params object[] values)
    {
        // Values needs at least three items; fewer throws IndexOutOfRangeException, and an item of
        // the wrong type makes its cast throw InvalidCastException.
        IRecording recording = (IRecording)values[0];
        RecordingImportContext context = (RecordingImportContext)values[1];
        IProgress progress = (IProgress)values[2];

        InsertRecording(recording, context, progress);
    }

    static void InsertRecording(IRecording recording, RecordingImportContext context, IProgress progress)
    {
        // A null or cancelled import context ends the command without creating any slides.
        if (context == null || context.Cancel)
        {
            return;
        }

        CreateSlides(recording, context, progress);
    }

    /// <summary>
    /// Public and static, so it can be called without executing the command; unlike InsertRecording
    /// it does no null or cancellation check on settings.
    /// </summary>
    public static void CreateSlides(IRecording recording,RecordingImportContext settings, IProgress progress)
    {
        // Dispatches to the slide-creation command for the mode, which reads the recording from the
        // import context and the progress after it. Any mode not listed creates nothing.
        switch (settings.RecordingMode)
        {
            case RecordingMode.View:
                Command.GetCommand("CreateViewSlides").Execute(settings, progress);
                break;
            case RecordingMode.Try:
                Command.GetCommand("CreateTrySlides").Execute(settings, progress);
                break;
            case RecordingMode.Test:
                Command.GetCommand("CreateTestSlides").Execute(settings, progress);
                break;
            case RecordingMode.Video:
                Command.GetCommand("CreateVideoSlide").Execute(settings, progress);
                break;
        }
    }

    protected override void OnUpdate()
    {
        // Visible follows Enabled, so without a story the command is hidden rather than shown
        // disabled.
        Enabled = ProgramState.Story != null;
        Visible = Enabled;
    }
}
