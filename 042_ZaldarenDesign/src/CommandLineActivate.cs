using Zaldaren.Licensing.Internal.Subscription;
using Zaldaren.Model.Licensing;

namespace Zaldaren.Design;

/// <summary>
/// Activates the product's licence with the serial number given on the command line; the
/// licensor decides, and a refusal ends with Error.
/// </summary>
public abstract class CommandLineActivate : CommandLineOperation
{
    protected CommandLineActivate(ICommandLineParser commandLineParser) : base(commandLineParser)
    {
    }

    protected abstract ILicensee Licensee { get; }

    protected override string OperationName => "Activate";

    protected override string CreateOutputFolder() => string.Empty;

    protected override void InitializeCommon()
    {
    }

    protected override void InitializeThreeSixty()
    {
    }

    protected override CommandLineExitCode ExecuteCore() =>
        ((Licensor)Zaldaren.Licensing.Instances.Licensor).Activate(Licensee, CommandLineParser.Serial)
            ? CommandLineExitCode.Success
            : CommandLineExitCode.Error;
}
