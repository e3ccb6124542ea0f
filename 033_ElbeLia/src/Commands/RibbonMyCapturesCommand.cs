/*
 * Starts a screen recording by handing off to the command registered as "StartRecording", and
 * exposes a recordings popup that is created on first use. Any exception from starting the
 * recording is caught. The handler resolves the joinable task factory, switches to the main
 * thread, calls the recording command's cancellation hook and shows an error box. The command is
 * available only when a project is open, the shared Locked flag is clear and the current view is
 * not the recording view. The popup is disposed together with the command.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using Microsoft.VisualStudio.Threading;
using SerilogTracing;

namespace ElbeLia.Commands;

public class RibbonMyCapturesCommand : AsyncBaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Static, so setting it disables every instance of this command at its next update.
    /// </summary>
    public static bool Locked;

    private RecordingsPopup popup;

    internal RibbonMyCapturesCommand()
    {
        Image = SR.GetSharedImage(SharedImages.MyCaptures);
        Shortcut = Shortcut.None;
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.None | ProjectEvent.None;
        QuickAccessKey = "R";
    }

    public override string Text => ElbeLia.Properties.Resources.RecordNewLineScreen;

    public override string ToolTipTitle => ElbeLia.Properties.Resources.RecordScreenToolTip;

    protected override async System.Threading.Tasks.Task OnExecuteAsync(params object[] values)
    {
        try
        {
            StartRecordingCommand command = (StartRecordingCommand)GetCommand("StartRecording");
            // ConfigureAwait(true) resumes on the captured context, so code after the await runs
            // where the command was invoked.
            await command.StartRecordingAsync().ConfigureAwait(true);
        }
        catch
        {
            var jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
            // The cancellation hook and the message box run after this switch, so they run on the
            // main thread.
            await jtf.SwitchToMainThreadAsync();
            StartRecordingCommand.OperationCancelled();
            MessageBoxEx.ShowError(ElbeLia.Properties.Resources.ScreenRecordingLaunchError);
        }
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);
        // Re-running the update after the check state changes keeps Enabled and Visible in step
        // with it.
        Update(null);
    }

    protected override void OnUpdate()
    {
        Enabled = StoryFile.CurrentProject != null && !Locked && View != (int)ZaldarenView.Recording;
        Visible = true;
    }

    public IRibbonPopup Popup
    {
        get
        {
            // Built on first access and reused afterwards; Dispose releases it and clears the
            // field.
            return popup ??= new RecordingsPopup();
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
