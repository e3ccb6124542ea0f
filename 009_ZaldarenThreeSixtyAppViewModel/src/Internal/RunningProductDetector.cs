/*
 * Reports whether a product is running by looking up processes under the product's process name
 * and checking whether any came back.
 */
using System.Linq;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class RunningProductDetector : global::Zaldaren.ThreeSixty.Common.Deployment.IRunningProductDetector
    {
        private readonly IProcessFactory processFactory;

        public RunningProductDetector(IProcessFactory processFactory)
        {
            this.processFactory = processFactory;
        }

        public bool IsProductRunning(Product product)
        {
            var processName = product.GetProcessName();
            // Materialized into a list so the same processes can be both checked and disposed.
            var processes = processFactory.Get(processName).ToList();
            var any = processes.Any();
            // Each returned process handle is disposed, found or not.
            processes.ForEach(process => process.Dispose());
            return any;
        }
    }
}
