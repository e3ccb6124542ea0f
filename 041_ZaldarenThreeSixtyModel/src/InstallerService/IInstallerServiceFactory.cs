/*
 * Asynchronously creates a disposable IInstallerService and takes an integer progress reporter for
 * use during creation.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System;
    using System.Threading.Tasks;

    public interface IInstallerServiceFactory
    {
        Task<IInstallerService> CreateAsync(IProgress<int> progress);
    }
}
