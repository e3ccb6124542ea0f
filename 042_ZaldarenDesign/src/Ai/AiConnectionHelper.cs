using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using TaskCanceledException = System.Threading.Tasks.TaskCanceledException;

namespace Zaldaren.Design.Ai;

internal sealed class AiConnectionHelper : IAiConnectionHelper
{
    private const string CheckStatusUri = "https://status.example";

    public AiConnectionHelper(IInProductContent inProductContent, ILinkMessageBox linkMessageBox,
        IConnection connection, IWaitCursor waitCursor, JoinableTaskFactory joinableTaskFactory,
        IErrorReporter errorReporter)
    {
        this.inProductContent = inProductContent;
        this.linkMessageBox = linkMessageBox;
        this.connection = connection;
        this.waitCursor = waitCursor;
        this.joinableTaskFactory = joinableTaskFactory;
        this.errorReporter = errorReporter;
    }


    /// <inheritdoc />
    public async Task<bool> EnsureInternetConnectionAsync(bool checkImgGen = false, bool showMessageBox = true)
    {
        // The AI connect check always runs; the image-generation check is added only when
        // checkImgGen is set, and both run in parallel.
        var statusCheckTasks = new System.Collections.Generic.List<Task<ConnectionStatus>>
        {
            GetAiConnectStatusAsync()
        };

        if (checkImgGen)
        {
            statusCheckTasks.Add(GetImageGenerationStatusAsync());
        }

        ConnectionStatus[] statuses;
        // The wait cursor is disposed once all checks finish, before any warning is shown.
        using (waitCursor.Show())
        {
            statuses = await Task.WhenAll(statusCheckTasks).ConfigureAwait(false);
        }

        // Any status other than Online counts as a failure; only the first failure chooses the
        // warning text.
        var internetError = statuses.Where(status => status != ConnectionStatus.Online).ToArray();
        if (!internetError.Any())
        {
            return true;
        }

        if (showMessageBox)
        {
            await ShowConnectionStatusWarningAsync(internetError.First()).ConfigureAwait(false);
        }

        return false;
    }

    /// <returns>Task containing information about the availability of image generation</returns>
    public async Task<AiConnectImageStatus?> GetImageStatusAsync(IAiConnect aiConnectApi)
    {
        try
        {
            // A 5,000 ms timeout, so a hung service reports as unavailable instead of blocking.
            using var connectTokenSource = new CancellationTokenSource(5_000);
            return await aiConnectApi.GetImageStatusAsync(connectTokenSource.Token).ConfigureAwait(false);
        }
        catch (Exception exception) when (exception is TaskCanceledException or HttpRequestException ||
                                          ContainsHttpClientException(exception))
        {
            // Task was cancelled because it timed out due to bad connection or the service was unavailable
            return null;
        }
        catch (Exception exception) when (!ContainsHttpClientException(exception))
        {
            // Log any other error that doesn't happen from an external service eg. HTTP request failed
            errorReporter.SendSilentlyAsync(exception).Forget();
            return null;
        }
    }

    private static bool ContainsHttpClientException(Exception exception)
    {
        // Walks the InnerException chain, as the HTTP error may be wrapped more than once.
        var currentException = exception;
        while (currentException != null)
        {
            if (currentException is HttpClientException)
            {
                return true;
            }

            currentException = currentException.InnerException;
        }

        return false;
    }

    private readonly IInProductContent inProductContent;
    private readonly ILinkMessageBox linkMessageBox;
    private readonly IConnection connection;
    private readonly IWaitCursor waitCursor;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly IErrorReporter errorReporter;

    public void OpenCheckStatusPage() => CommonUtils.OpenLink(CheckStatusUri);

    private async Task ShowConnectionStatusWarningAsync(ConnectionStatus connectionStatus)
    {
        var link = inProductContent.GetUrl(InProductContentId.LandaraOffline);
        // Unavailable gets the message with the offline help link; every other failure gets
        // the plain offline text.
        var warningMessage = connectionStatus == ConnectionStatus.Unavailable
            ? string.Format(Zaldaren.ContentLibrary.Resources.Properties.Resources.LandaraIsTemporarilyUnavailable, link)
            : Zaldaren.ContentLibrary.Resources.Properties.Resources.YouAreOffline;

        // The awaits above use ConfigureAwait(false), so the switch to the UI thread is needed
        // before showing the message box.
        await joinableTaskFactory.SwitchToMainThreadAsync();
        linkMessageBox.ShowWarning(warningMessage, System.Windows.Forms.MessageBoxButtons.OK);
    }

    /// <returns>
    /// A <see cref="Task" /> returning a <see cref="ConnectionStatus" />
    /// or a <see cref="ConnectionStatus.Unavailable" /> for connection errors, eg. when 360 API is unavailable.
    ///  </returns>
    private async Task<ConnectionStatus> GetAiConnectStatusAsync()
        => await connection.CheckAiConnectStatusAsync().ConfigureAwait(true);

    /// <returns>
    /// A <see cref="Task" /> returning a <see cref="ConnectionStatus" />
    /// or a <see cref="ConnectionStatus.Unavailable" /> for connection errors, eg. when 360 API is unavailable.
    ///  </returns>
    private async Task<ConnectionStatus> GetImageGenerationStatusAsync()
        => await connection.CheckImageGenerationStatusAsync().ConfigureAwait(true);
}
