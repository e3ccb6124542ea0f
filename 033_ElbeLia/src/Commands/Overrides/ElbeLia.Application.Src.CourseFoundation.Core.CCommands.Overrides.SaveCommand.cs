/*
 * Extends the framework save. Files the cache tracks as cloud files, and new stories that default
 * to cloud saving, go through SaveToCloudCommand, and all other saves use the base. In form view,
 * pending control edits are committed first. Services are resolved lazily from the Autofac
 * container. OnUpdate switches the command image between the cloud icon and the image the base set
 * at construction.
 */
#nullable disable

using System;
using Command = Zaldaren.Design.Commands.Command;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.CloudManager;
using ElbeLia.Forms.FormView;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Wpf;
using Zaldaren.Windows.Forms;
using Autofac;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Commands.Overrides;

public sealed class SaveCommand : Zaldaren.Design.Commands.SaveCommand, IHasChangingImage
{
    private static readonly Image CloudImage = StockResources.GetSharedImage(StockImages.SaveToCloud16x16One);

    private static readonly TimeSpan FirstSessionTimeout = TimeSpan.FromSeconds(30);

    private static readonly TimeSpan FirstSessionDialogDelay = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Holds the image the base constructor assigned, so OnUpdate can switch back to it for local
    /// files.
    /// </summary>
    private readonly Image localImage;

    private CloudProjectFileCache? fileCache;

    private CloudProjectSync? sync;

    private IDesktopServiceConfiguration? serviceConfiguration;

    private JoinableTaskFactory? joinableTaskFactory;

    /// <summary>
    /// Each of these four properties resolves its service from the container on first access and
    /// reuses the cached field after that.
    /// </summary>
    private CloudProjectFileCache FileCache =>
        fileCache ??= Zaldaren.Configuration.ContainerFactoryBase.Container
            .Resolve<CloudProjectFileCache>();

    private CloudProjectSync Sync =>
        sync ??= Zaldaren.Configuration.ContainerFactoryBase.Container
            .Resolve<CloudProjectSync>();

    private IDesktopServiceConfiguration ServiceConfiguration =>
        serviceConfiguration ??= Zaldaren.Configuration.ContainerFactoryBase.Container
            .Resolve<IDesktopServiceConfiguration>();

    private JoinableTaskFactory JoinableTaskFactory =>
        joinableTaskFactory ??= Zaldaren.Configuration.ContainerFactoryBase.Container
            .Resolve<JoinableTaskFactory>();

    public SaveCommand()
    {
        localImage = Image;
    }

    protected override void OnExecute(params object[] values)
    {
        if (FormView.Instance != null && BaseCommand.View == ElbeLia.Design.exView.FormView)
        {
            FormView.Instance.CommitControls();
        }

        // For a cloud-tracked file the base save never runs.
        if (FileCache.IsCloudTracked(ProjectFile?.FileName))
        {
            SaveToCloud();

            return;
        }

        // For a pending new cloud project: with no user id the command waits for the first
        // session, and it saves to the cloud only once a user id exists. If the wait succeeds but
        // the id is still empty, control falls through to the base save.
        if (StoryFile.CurrentFile is { } story &&
            NewCloudProjectSave.IsPending(story.IsNew, story.DefaultsToCloudSave, ServiceConfiguration.IsCloudManagerAvailable))
        {
            // A cancelled wait ends the command without any save.
            if (string.IsNullOrEmpty(Sync.CurrentUserId) && !WaitForFirstSession())
            {
                return;
            }

            if (!string.IsNullOrEmpty(Sync.CurrentUserId))
            {
                SaveToCloud();

                return;
            }
        }

        base.OnExecute(values);
    }

    private void SaveToCloud()
    {
        // Skips a second cloud save while the project file reports that a save is in progress.
        if (ProjectFile is { Saving: true })
        {
            return;
        }

        Command.GetCommand<SaveToCloudCommand>().Execute();
    }

    private bool WaitForFirstSession()
    {
        try
        {
            // Runs the async session wait synchronously. It passes the main form handle (zero when
            // there is none), a title, a message and FirstSessionDialogDelay, and
            // FirstSessionTimeout limits the wait itself.
            JoinableTaskFactory.Run(
                cancellationToken => Sync.WaitForFirstSessionAsync(FirstSessionTimeout, cancellationToken),
                MainForm?.Handle ?? IntPtr.Zero,
                "Save to Cloud",
                "Waiting for Zaldaren 360 sign-in…",
                FirstSessionDialogDelay);

            return true;
        }
        catch (OperationCanceledException)
        {
            // Only OperationCanceledException is turned into false; any other exception propagates
            // out of OnExecute.
            return false;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Image swap = CloudSaveIconSwap.GetImage(
            FileCache,
            ProjectFile?.FileName,
            CloudImage,
            localImage);

        // The image is set only when a different instance is chosen.
        if (!ReferenceEquals(Image, swap))
        {
            Image = swap;
        }
    }
}
