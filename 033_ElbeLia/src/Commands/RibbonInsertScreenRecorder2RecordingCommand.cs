/*
 * Async ribbon command that inserts an existing recording picked in a ScreenRecorder2 gallery. It
 * commits slide view edits, then resolves the import service from the container at run time and
 * awaits the insert. On failure it logs the error, reports it silently and shows an error box on
 * the main thread.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using static Zaldaren.Instances;
using Zaldaren.Resources;
using ElbeLia.Ribbon.Popups;
using ElbeLia.ScreenRecorder2;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Autofac;
using Microsoft.VisualStudio.Threading;
using System;
using System.Threading.Tasks;
using Serilog;
using SerilogTracing;

namespace ElbeLia.Commands;

internal sealed class RibbonInsertScreenRecorder2RecordingCommand : AsyncBaseCommand
{
    /// <summary>
    /// One static logger tagged with this type's context is shared by all instances.
    /// </summary>
    private static readonly ILogger Logger = Log.ForContext<RibbonInsertScreenRecorder2RecordingCommand>();

    internal RibbonInsertScreenRecorder2RecordingCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Properties.Resources.InsertRecording;

    public override string ToolTipTitle => string.Empty;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        if (CommandBase.IsNullOrEmpty(values))
        {
            return;
        }
        // A first value that is not a ScreenRecorder2GalleryButton ends the command silently, as
        // empty arguments do.
        if (values[0] is not ScreenRecorder2GalleryButton value)
        {
            return;
        }

        IVideoAsset asset = value.Item.Asset;
        // Pending slide view edits are committed before the insert. This runs outside the try, so
        // failures here are not caught below.
        Stage?.SlideView.Commit(false);

        try
        {
            IScreenRecorder2ImportService svc = ContainerFactoryBase.Container.Resolve<IScreenRecorder2ImportService>();
            // ConfigureAwait(true) resumes on the captured context after the await.
            await svc.InsertExistingAsync(asset).ConfigureAwait(true);
        }
        catch (Exception ex)
        {
            // The asset Guid is logged as a structured property so that the failing recording can
            // be identified.
            Logger.Error(ex, "Inserting screen recording {AssetGuid} failed", asset.Guid);
            await ErrorReporter.SendSilentlyAsync(ex).ConfigureAwait(true);
            // The switch to the main thread runs before the message box, so the error dialog
            // always opens on the UI thread.
            await ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>().SwitchToMainThreadAsync();
            MessageBoxEx.ShowError(Properties.Resources.ScreenRecorder2InsertExistingError);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
