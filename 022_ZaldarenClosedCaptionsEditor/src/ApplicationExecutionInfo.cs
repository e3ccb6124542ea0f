/*
 * Holds the execution path given at construction and exposes it read-only through
 * IApplicationExecutionInfo.
 */
namespace Zaldaren.ClosedCaptionsEditor;

internal sealed class ApplicationExecutionInfo : IApplicationExecutionInfo
{
    public string ExecutionPath { get; }

    public ApplicationExecutionInfo(string executionPath) => 
        this.ExecutionPath = executionPath;
}
