/*
 * Extends the package library wrapper for products. It adds the inner library's Updated event, the
 * installer path, and calls for synchronization, version status and certificates. The asynchronous
 * calls return void and complete a MarshalableCompletionSource through RemoteWorker.Run. Their
 * Task-returning forms throw NotSupportedException, as SynchronizationTask does. The constructor
 * adds the Updated subscription after the base has subscribed to download events, and disposal
 * removes it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ProductLibrary : PackageLibrary<ThreeSixty.Model.IProductMeta>, Remoting.Model.IProductLibrary
    {
        public event EventHandler<System.EventArgs> Updated;

        /// <summary>
        /// Each read wraps every inner meta in a ProductMeta and copies them into a list, so the
        /// result is a snapshot and later changes in the library do not appear in it.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IProductMeta> Metas => Library.Metas.Select(meta => new Remoting.Model.ProductMeta(meta)).ToList();
        /// <summary>
        /// Callers reach synchronization through GetSynchronizationTaskAsync instead.
        /// </summary>
        public Task SynchronizationTask => throw new NotSupportedException();

        public ProductLibrary(ThreeSixty.Model.IProductLibrary productLibrary, IClientInfo clientInfo) : base(productLibrary, clientInfo)
        {
            // The base constructor has already subscribed to download events; this adds only
            // Updated.
            SubscribeToEvents();
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            UnsubscribeFromEvents();
        }

        public string GetInstallerPath(string productId)
        {
            // The cast is needed because Library is typed as the generic package library, which
            // lacks product-only members.
            return ((IProductLibrary)Library).GetInstallerPath(productId);
        }

        public void GetSynchronizationTaskAsync(Remoting.Model.MarshalableCompletionSource<bool> marshalableCompletionSource)
        {
            // SynchronizationTask yields no value, so the lambda returns true to fill the bool
            // completion source once it finishes.
            RemoteWorker.Run(async() =>
            {
                await ((IProductLibrary)Library).SynchronizationTask.ConfigureAwait(false);
                return true;
            }, marshalableCompletionSource, true);
        }
        /// <summary>
        /// The Task-returning forms throw; the completion-source overloads below do the work.
        /// </summary>
        public Task<string> GetVersionStatusAsync()
        {
            throw new NotSupportedException();
        }
        public Task<string> GetValidCertificatesAsync(string thumbprint)
        {
            throw new NotSupportedException();
        }
        
        public void GetVersionStatusAsync(Remoting.Model.MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(async() => await ((IProductLibrary)Library).GetVersionStatusAsync().ConfigureAwait(false), marshalableCompletionSource);
        }
        public void GetValidCertificatesAsync(string thumbprint, Remoting.Model.MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(async () => await ((IProductLibrary)Library).GetValidCertificatesAsync(thumbprint).ConfigureAwait(false), marshalableCompletionSource);
        }

        private void SubscribeToEvents()
        {
            ((IProductLibrary)Library).Updated += ProductLibraryOnUpdated;
        }
        private void UnsubscribeFromEvents()
        {
            ((IProductLibrary)Library).Updated -= ProductLibraryOnUpdated;
        }

        /// <summary>
        /// Updated is raised again with EventArgs.Empty rather than the inner event's arguments.
        /// </summary>
        private void ProductLibraryOnUpdated(object sender, System.EventArgs eventArgs)
        {
            NotifyUpdated();
        }

        private void NotifyUpdated()
        {
            OnUpdated(System.EventArgs.Empty);
        }
        private void OnUpdated(System.EventArgs eventArgs)
        {
            // Copied to a local so that an unsubscribe between the check and the call cannot null
            // it.
            var handler = Updated;
            if (handler != null)
                this.SafeInvoke(eventArgs, handler, invoker => Updated -= invoker);
        }
    }
}
