using System;
using Serilog;

namespace Zaldaren.Design;

/// <summary>
/// An operation that the program runs from its command line instead of opening its window
/// (import, activation, deactivation). Execute prepares the operation's output folder and its
/// common and 360 parts, then runs it; an exception ends it with UnexpectedError.
/// </summary>
public abstract class CommandLineOperation : ICommandLineOperation
{
    private readonly ILogger logger = Log.ForContext<CommandLineOperation>();

    protected CommandLineOperation(ICommandLineParser commandLineParser)
    {
        CommandLineParser = commandLineParser;
    }

    protected ICommandLineParser CommandLineParser { get; }

    /// <summary>
    /// The folder that CreateOutputFolder made for this run; empty when the operation writes
    /// straight to its target.
    /// </summary>
    protected string OutputFolder { get; private set; }

    protected abstract string OperationName { get; }

    protected abstract string CreateOutputFolder();

    protected abstract void InitializeCommon();

    protected abstract void InitializeThreeSixty();

    protected abstract CommandLineExitCode ExecuteCore();

    public CommandLineExitCode Execute()
    {
        logger.Information("Command line {Operation} started", OperationName);
        try
        {
            OutputFolder = CreateOutputFolder();
            InitializeCommon();
            InitializeThreeSixty();
            CommandLineExitCode exitCode = ExecuteCore();
            logger.Information("Command line {Operation} ended with {ExitCode}", OperationName, exitCode);
            return exitCode;
        }
        catch (Exception exception)
        {
            logger.Error(exception, "Command line {Operation} failed", OperationName);
            return CommandLineExitCode.UnexpectedError;
        }
    }
}
