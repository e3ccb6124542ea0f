/*
 * Exposes a single read-only Boolean, Activate, taken from the command-line arguments.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface ICommandLineArguments
{
    bool Activate { get; }
}
