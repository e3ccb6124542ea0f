/*
 * Handles browser downloads by asking the user where to save each file and then continuing or
 * cancelling the download. OnBeforeDownload returns at once and hands each download to a
 * background task. That task waits on a one-slot semaphore, so only one save dialog is open at a
 * time, then switches to the main thread to show it. Every path ends by disposing the callback
 * under a lock. Dispose cancels a shared token, and the registration on that token cancels
 * downloads that are still waiting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CefSharp;
using Microsoft.VisualStudio.Threading;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Resources.Properties;
namespace ElbeLia.Internal;

internal sealed class SaveAsDownloadHandler : IDownloadHandler, IDisposable
{
    /// <summary>
    /// Cancelled by Dispose; each pending download registers on its token.
    /// </summary>
    private readonly CancellationTokenSource disposalCancellationTokenSource = new();

    /// <summary>
    /// One slot: downloads queue here, so their save dialogs appear one after another.
    /// </summary>
    private readonly SemaphoreSlim dialogSemaphore = new(1, 1);

    /// <summary>
    /// Pairs the disposed check with Continue or Dispose, since the cancellation registration can
    /// call CancelDownload from another thread.
    /// </summary>
    private readonly Lock callbackLock = new();

    private readonly JoinableTaskFactory joinableTaskFactory;

    public SaveAsDownloadHandler(JoinableTaskFactory joinableTaskFactory)
    {
        this.joinableTaskFactory = joinableTaskFactory;
    }

    public void Dispose()
    {
        this.disposalCancellationTokenSource.Cancel();
    }

    public bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod)
    {
        return true;
    }

    public bool OnBeforeDownload(
        IWebBrowser chromiumWebBrowser,
        IBrowser browser,
        DownloadItem downloadItem,
        IBeforeDownloadCallback callback)
    {
        // Nothing can be done with a callback that is already disposed.
        if (callback.IsDisposed)
        {
            return false;
        }

        // After disposal, new downloads are cancelled at once.
        if (this.disposalCancellationTokenSource.IsCancellationRequested)
        {
            this.CancelDownload(callback);
            return true;
        }

        var cancellationToken = this.disposalCancellationTokenSource.Token;
        // If the handler is disposed while this download waits, the registration cancels it;
        // ProcessDownloadAsync disposes the registration when it finishes.
        var cancellationRegistration = cancellationToken.Register(() => this.CancelDownload(callback));
        // Forget lets OnBeforeDownload return without waiting for the dialog.
        this.joinableTaskFactory.RunAsync(() => this.ProcessDownloadAsync(
            downloadItem.SuggestedFileName,
            callback,
            cancellationRegistration,
            cancellationToken)).Forget();
        return true;
    }

    public void OnDownloadUpdated(
        IWebBrowser chromiumWebBrowser,
        IBrowser browser,
        DownloadItem downloadItem,
        IDownloadItemCallback callback)
    {
    }

    /// <summary>
    /// Picks a filter from the extension, ignoring case: "Photo.JPG" yields ".JPG", lowered to
    /// ".jpg", which selects the JPEG filter. A name with no extension gets the all-files filter
    /// and an empty DefaultExt.
    /// </summary>
    internal static SaveFileDialog CreateSaveFileDialog(string suggestedFileName)
    {
        suggestedFileName ??= string.Empty;
        var extension = System.IO.Path.GetExtension(suggestedFileName);
        var filter = extension.ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" => Resources.PictureSaveJpegFilter,
            ".mp3" => global::Zaldaren.Audio.Properties.Resources.FilterMp3,
            ".png" => Resources.PictureSavePngFilter,
            ".wav" => global::Zaldaren.Audio.Properties.Resources.FilterWav,
            ".webp" => Resources.PictureSaveWebpFilter,
            _ => Resources.AllFilesFilter
        };

        return new SaveFileDialog
        {
            DefaultExt = extension,
            FileName = suggestedFileName,
            Filter = filter,
            RestoreDirectory = true
        };
    }

    private async Task ProcessDownloadAsync(
        string suggestedFileName,
        IBeforeDownloadCallback callback,
        CancellationTokenRegistration cancellationRegistration,
        CancellationToken cancellationToken)
    {
        var isDialogSemaphoreEntered = false;
        try
        {
            // Entry is recorded only after the wait succeeds, so finally releases the semaphore
            // only if it was taken.
            await this.dialogSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            isDialogSemaphoreEntered = true;
            await this.joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            // The callback may have been disposed while this task waited for the slot or the main
            // thread.
            if (callback.IsDisposed)
            {
                return;
            }

            var dialog = CreateSaveFileDialog(suggestedFileName);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.ContinueDownload(callback, dialog.FileName!, cancellationToken);
            }
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
        }
        finally
        {
            if (isDialogSemaphoreEntered)
            {
                this.dialogSemaphore.Release();
            }

            // The registration is removed first, then the callback is disposed whether the user
            // saved, dismissed the dialog or the wait was cancelled.
            cancellationRegistration.Dispose();
            this.CancelDownload(callback);
        }
    }

    private void ContinueDownload(IBeforeDownloadCallback callback, string fileName, CancellationToken cancellationToken)
    {
        using var scope = this.callbackLock.EnterScope();
        // Checked again under the lock, because disposal may have happened between the dialog
        // closing and this call.
        if (cancellationToken.IsCancellationRequested || callback.IsDisposed)
        {
            return;
        }

        // false: the path was already chosen in the dialog, so no second prompt is shown.
        callback.Continue(fileName, false);
    }

    private void CancelDownload(IBeforeDownloadCallback callback)
    {
        using var scope = this.callbackLock.EnterScope();
        if (!callback.IsDisposed)
        {
            callback.Dispose();
        }
    }
}
