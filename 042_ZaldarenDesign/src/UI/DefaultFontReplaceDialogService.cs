/*
 * Shows the replace-fonts dialog for a font source and project, either awaited through
 * ShowDialogAsync or blocking through the missing-fonts launcher, which wraps that same method.
 * The dialog is built on the main thread, driven by a presenter with a project invalidator and
 * wait cursor, and disposed once it closes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design.Internal;
using Zaldaren.Windows.Forms;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.UI;

public sealed class DefaultFontReplaceDialogService : IMissingFontsFontReplaceDialogLauncher, IFontReplaceDialogService
{
    private readonly JoinableTaskFactory joinableTaskFactory;

    public DefaultFontReplaceDialogService(JoinableTaskFactory joinableTaskFactory)
    {
        this.joinableTaskFactory = joinableTaskFactory;
    }

    /// <summary>
    /// The missing fonts check opens the dialog through this call and waits until it is closed.
    /// </summary>
    void IMissingFontsFontReplaceDialogLauncher.Show(IFontSource fontSource, IProject project, ILayeredImage stage, IntPtr parentWindowHandle)
    {
        // Run blocks until the dialog closes yet lets main-thread work queued on the same factory
        // proceed, avoiding the usual sync-over-async deadlock; no cancellation is possible on
        // this path.
        joinableTaskFactory.Run(() => ShowDialogAsync(new FontReplaceDialogRequest
        {
            ParentWindowHandle = parentWindowHandle,
            FontSource = fontSource,
            Project = project,
            Stage = stage,
        }, CancellationToken.None));
    }

    public async Task ShowDialogAsync(FontReplaceDialogRequest request, CancellationToken cancellationToken)
    {
        // A null request, font source or project returns without showing anything; Stage may be
        // null.
        if (request?.FontSource == null || request.Project == null)
        {
            return;
        }

        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        var owner = Control.FromHandle(request.ParentWindowHandle);
        using var dialog = new ReplaceFontsDialog();
        var presenter = new ReplaceFontsPresenter(
            dialog,
            request.FontSource,
            new ProjectInvalidator(request.Project, request.Stage),
            new WaitCursorWrapper());

        presenter.ShowDialog(owner);
    }
}
