/*
 * A single operation run from the command line, reporting its result as a CommandLineExitCode.
 */
namespace Zaldaren.Design
{
    public interface ICommandLineOperation
    {
        CommandLineExitCode Execute();
    }
}
