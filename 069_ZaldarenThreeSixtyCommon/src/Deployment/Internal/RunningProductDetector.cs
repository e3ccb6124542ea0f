/*
 * Reports whether a product is running by looking up processes by its process name and disposing
 * every handle it gets back.
 */
using System.Linq;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal;

internal sealed class RunningProductDetector : IRunningProductDetector
{
    private readonly IProcessFactory processFactory;

    public RunningProductDetector(IProcessFactory processFactory)
    {
        this.processFactory = processFactory;
    }

    public bool IsProductRunning(Product product)
    {
        var processName = product.GetProcessName();
        var processes = processFactory.Get(processName).ToList();
        var productRunning = processes.Any();

        // The list is built first, so the same handles are counted and then disposed.
        processes.ForEach(process => process.Dispose());
        return productRunning;
    }
}
