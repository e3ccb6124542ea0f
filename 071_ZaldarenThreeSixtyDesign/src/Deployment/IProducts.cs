using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Common.Startup;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment
{
    /// <summary>
    /// The set of installable products, loaded as a startup task.
    /// </summary>
    public interface IProducts : IEnumerable<IInstallableProduct>, ILoadingTask
    {
        /// <summary>
        /// Occurs when product updates are available. This event indicates that notifying the user about any changes to the product state
        /// requires reinitialization of a contained INotifiableProduct object.
        /// </summary>
        event EventHandler<EventArgs> ProductUpdatesAvailable;

        /// <summary>
        /// Carries the added and removed products. This differs from ProductUpdatesAvailable, which
        /// only signals that reinitialisation is needed.
        /// </summary>
        event EventHandler<EventArgs<IProductUpdates>> Updated;

        bool IsAnyProductDownloading { get; }

        bool IsAnyProductInstallingOrUninstalling { get; }

        /// <summary>
        /// Indicates whether there is product operation pending. Product operation is a long duration operation such as installing
        /// or downloading product.
        /// </summary>
        /// <remarks>
        /// Product operation includes two phases: preparation and execution. Preparation phase is a short one and does not block
        /// UI. It includes validation of the product state, preparing installation/downloading scheduling, showing prompts, finding
        /// file locations and other things which are relatively short operations. Sometimes this phase is being avoided due to offline
        /// mode. No need to prepare anything when there is no internet connection. After successful preparation is completed the product
        /// operation goes to the execution phase. Operations that can be cancelled at this time are: automatic updates, schedule
        /// check for update and download the latest version.
        /// </remarks>
        bool IsProductOperationPending { get; }

        /// <summary>
        /// Cancels all downloads.
        /// </summary>
        /// <remarks>
        /// Note that add-in downloads are ignored as those downloads always happen in the background. Use <see cref="IAddInsController.CancelAllForegroundDownloads()"/> if you also
        /// need to cancel foreground downloads for add-ins.
        /// </remarks>
        void CancelAllForegroundDownloads();

        /// <summary>
        /// Cancels foreground downloads for a single product only.
        /// </summary>
        void CancelAllForegroundDownloadsForProduct(IProduct product);

        /// <summary>
        /// Async counterpart that can be awaited until cancellation has finished.
        /// </summary>
        Task CompletelyCancelAllForegroundDownloadsAsync();
    }
}
