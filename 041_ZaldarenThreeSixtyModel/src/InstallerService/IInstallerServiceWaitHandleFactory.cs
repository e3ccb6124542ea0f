using Zaldaren.Model;
using Zaldaren.Doubles.Threading;

namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    /// <summary>
    /// The named handle lets processes check whether an installer service instance already exists.
    /// </summary>
    public interface IInstallerServiceWaitHandleFactory
    {
        /// <summary>
        /// Creates the wait handle that represents the first instance of the
        /// installer service.
        /// </summary>
        IWaitHandle CreateFirstInstance(out bool created);

        /// <summary>
        /// Indicates whether the named wait handle for the first-instance
        /// of an installer service exists already.
        /// </summary>
        bool CheckFirstInstanceExists();

        /// <summary>
        /// Creates the named wait-handle for an installer service.
        /// </summary>
        /// <param name="created">
        /// Indicates whether the wait handle was created.
        /// </param>
        IWaitHandle Create(out bool created);

        /// <summary>
        /// Opens the existing named wait handle for the installer service.
        /// </summary>
        IWaitHandle Open();
    }
}
