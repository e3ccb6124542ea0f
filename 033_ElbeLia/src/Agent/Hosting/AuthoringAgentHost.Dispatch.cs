using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Agent.Hosting;

public sealed partial class AuthoringAgentHost
{
    /// <summary>
    /// Runs one operation on the UI thread: "project.open" first reads its path from the payload;
    /// the operations that open a modal window or only read state skip the post-operation flush.
    /// A failure comes back as a result code, never as an exception.
    /// </summary>
    private async Task<AgentOperationResult> ExecuteCoreAsync(AgentOperationRequest request, CancellationToken cancellationToken)
    {
        var sw = Stopwatch.StartNew();
        var operationId = request.OperationId?.Trim() ?? string.Empty;
        AgentOperationResult result;
        try
        {
            string projectPath = null;
            if (operationId == "project.open" && !TryGetPathFromPayload(request.PayloadJson, out projectPath, out var pathFailure))
            {
                result = AgentFailure(pathFailure);
            }
            else
            {
                Func<Task<AgentOperationResult>> work = () => DispatchAsync(request, cancellationToken, projectPath);
                result = ShouldSkipPostOperationFlush(operationId)
                    ? await AuthoringAgentUiFlush.RunOnUiThreadWithoutPostFlushAsync(joinableTaskFactory, work, cancellationToken).ConfigureAwait(false)
                    : await AuthoringAgentUiFlush.RunOnUiThreadAsync(joinableTaskFactory, work, cancellationToken).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            result = AgentFailure("canceled");
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent operation {OperationId} failed", operationId);
            result = new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "command_threw",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }

        result.OperationId = request.OperationId;
        result.DurationMs = sw.ElapsedMilliseconds;
        return result;
    }

    private AgentOperationResult ScheduleTriggerWizardOpenCreate()
    {
        try
        {
            // The create wizard is modal: it is opened by a posted callback, and the result only
            // says that the open was scheduled.
            BeginInvokeOnMainForm(() => TriggerAutomationService.OpenCreateWizard());
            return new AgentOperationResult { Succeeded = true, ModalExecuteDeferred = true };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent triggers.wizard.openCreate failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "trigger_wizard_open_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }
}
