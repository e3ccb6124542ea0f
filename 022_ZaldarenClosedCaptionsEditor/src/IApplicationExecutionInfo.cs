/*
 * Exposes a single read-only path for where the application executes.
 */
namespace Zaldaren.ClosedCaptionsEditor;

public interface IApplicationExecutionInfo
{
    string ExecutionPath { get; }
}
