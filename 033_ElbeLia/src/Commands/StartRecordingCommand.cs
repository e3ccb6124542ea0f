using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Capture.Forms.ScreenRegion;
using Zaldaren.Capture.Recording;
using Zaldaren.Design.Commands;
using ElbeLia.Capture.Recording;
using ElbeLia.Capture.Settings;
using ElbeLia.Forms.InsertSlide;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

/// <summary>
/// Records the screen with the program's own recorder: the region picker (the recording frame and
/// its controls) over the screen and the recording engine behind it, the main window minimized
/// meanwhile. A finished recording opens the insert-slide dialog's screen recordings tab with it.
/// </summary>
public class StartRecordingCommand : AsyncBaseCommand
{
    internal StartRecordingCommand()
    {
    }

    public override string Text => Resources.RecordScreenEllipses;

    public override string ToolTipTitle => Resources.RecordScreenToolTip;

    protected override Task OnExecuteAsync(params object[] values) => StartRecordingAsync();

    /// <summary>
    /// Completes when the picker has closed: after the insert-slide dialog for a finished recording,
    /// at once for a cancelled one. Does nothing while another recording runs.
    /// </summary>
    public async Task StartRecordingAsync()
    {
        if (RibbonMyCapturesCommand.Locked)
        {
            return;
        }

        RibbonMyCapturesCommand.Locked = true;

        var mainForm = ProgramState.MainForm;
        var settings = new CaptureSettings();
        var finished = new TaskCompletionSource<ScreenRecorder>();
        ScreenRecorder recorder;

        using (var engine = new RecordingEngineThread(mainForm))
        using (var picker = new RecordingRegionPicker(engine, ProgramState.Story.Size, LogicalRect.Empty, null, settings, new KeyboardShortcutSettings()))
        {
            StorylineScreenRecording.Instance.RegionPicker = picker;
            StorylineScreenRecording.Instance.Engine = engine;

            // The record button starts the engine on the chosen area; the picker counts down until
            // the engine is ready, then marks the first frame.
            picker.RecordingStarted += (_, _) => engine.Start(new PhysicalRect(picker.CaptureArea.UnwrapPhysical()), picker.Screen, settings,
                picker.SelectedWindow, picker.Handle, picker.RecordingControlsHandle, picker.ApplicationName);
            engine.RecordingInitialized += (_, _) => picker.SetRecordingInitialized();
            picker.Ready += (_, _) => engine.MarkFirstFrame();
            picker.PauseRecording += (_, _) => engine.PausePlayback();
            picker.ResumeRecording += (_, _) => engine.ResumePlayback();
            picker.ToggleMute += (_, _) => engine.ToggleMute(settings);
            picker.CaptureAreaChanged += (_, args) => engine.UpdateRecordingLocation(args.Location);

            // Restart drops what was recorded and goes back to choosing the area.
            picker.RestartRecording += (_, _) =>
            {
                engine.StopAndWaitToComplete(false);
                picker.Reset();
            };
            picker.FinishRecording += (_, _) =>
            {
                engine.MarkLastFrame();
                picker.ShowProgress();
                finished.TrySetResult(engine.StopAndWaitToComplete());
            };
            picker.CancelRecording += (_, _) =>
            {
                engine.StopAndWaitToComplete(false);
                finished.TrySetResult(null);
            };

            mainForm.WindowState = FormWindowState.Minimized;
            mainForm.ShowInStatusTray = true;
            try
            {
                picker.Show();
                recorder = await finished.Task.ConfigureAwait(true);
                picker.Close();
            }
            finally
            {
                mainForm.ShowInStatusTray = false;
                mainForm.WindowState = FormWindowState.Normal;
                OperationCancelled();
            }
        }

        if (recorder != null)
        {
            InsertSlideDialog.InsertNewRecording(recorder);
        }
    }

    /// <summary>
    /// Ends the session's hold on the recording commands: they may start a recording again.
    /// </summary>
    public static void OperationCancelled()
    {
        StorylineScreenRecording.Instance.RegionPicker = null;
        StorylineScreenRecording.Instance.Engine = null;
        RibbonMyCapturesCommand.Locked = false;
    }
}
