using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel;

/// <summary>
/// The app's command line: "--activate" (or "-activate", "/activate") brings its window forward
/// at start.
/// </summary>
public sealed class CommandLineArguments : Zaldaren.CommandLineArguments, ICommandLineArguments
{
    public CommandLineArguments(IEnumerable<string> args)
        : base(args)
    {
    }

    public bool Activate { get; private set; }
}
