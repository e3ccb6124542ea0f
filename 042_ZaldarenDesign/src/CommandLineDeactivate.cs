using Zaldaren.Licensing.Internal.Subscription;
using Zaldaren.Model.Licensing;

namespace Zaldaren.Design;

/// <summary>
/// Deactivates the product's licence on this machine through the licensor.
/// </summary>
public abstract class CommandLineDeactivate : CommandLineOperation
{
    protected CommandLineDeactivate(ICommandLineParser commandLineParser) : base(commandLineParser)
    {
    }

    protected abstract ILicensee Licensee { get; }

    protected override string OperationName => "Deactivate";

    protected override string CreateOutputFolder() => string.Empty;

    protected override void InitializeCommon()
    {
    }

    protected override void InitializeThreeSixty()
    {
    }

    protected override CommandLineExitCode ExecuteCore()
    {
        ((Licensor)Zaldaren.Licensing.Instances.Licensor).Deactivate(Licensee);
        return CommandLineExitCode.Success;
    }
}
