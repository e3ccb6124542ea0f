/*
 * Creates an installer service that reports integer progress to the given sink.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    interface IInstallerServiceFactory
    {
        Task<IInstallerService> CreateAsync(IProgress<int> progress);
    }
}
