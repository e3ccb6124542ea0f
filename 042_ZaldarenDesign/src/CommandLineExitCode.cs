/*
 * Process exit codes: zero on success, one or two on failure.
 */
namespace Zaldaren.Design;

public enum CommandLineExitCode
{
    Success = 0,
    Error = 1,
    UnexpectedError = 2
}
