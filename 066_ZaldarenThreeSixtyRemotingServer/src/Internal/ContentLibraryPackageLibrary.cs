using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// Relays a wrapped content library package library to clients in other processes: its
    /// filters as serializable copies, its removal and unpublish events, and its calls.
    /// </summary>
    internal abstract class ContentLibraryPackageLibrary<T> : PackageLibrary<T>, Remoting.Model.IContentLibraryPackageLibrary<T>
        where T : IContentLibraryPackageMeta
    {
        public event EventHandler<EventArgs<string>> Removed;
        public event EventHandler<EventArgs<string>> Unpublished;

        protected ContentLibraryPackageLibrary(IContentLibraryPackageLibrary<T> packageLibrary, IClientInfo clientInfo)
            : base(packageLibrary, clientInfo)
        {
            ContentLibrary.Removed += ContentLibraryOnRemoved;
            ContentLibrary.Unpublished += ContentLibraryOnUnpublished;
        }

        private IContentLibraryPackageLibrary<T> ContentLibrary => (IContentLibraryPackageLibrary<T>)Library;

        public IEnumerable<IFilter> Filters => ContentLibrary.Filters.Select(filter => new Remoting.Model.Filter(filter)).ToList();

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            ContentLibrary.Removed -= ContentLibraryOnRemoved;
            ContentLibrary.Unpublished -= ContentLibraryOnUnpublished;
        }

        public bool CanRemove(string packageId)
        {
            return ContentLibrary.CanRemove(packageId);
        }

        public void Remove(string packageId)
        {
            WaitForInitializers();
            ContentLibrary.Remove(packageId);
        }

        public void NotifyInUse(string packageId)
        {
            WaitForInitializers();
            ContentLibrary.NotifyInUse(packageId);
        }

        public bool IsValid(string packageId)
        {
            return ContentLibrary.IsValid(packageId);
        }

        private void ContentLibraryOnRemoved(object sender, EventArgs<string> eventArgs)
        {
            var handler = Removed;
            if (handler != null)
                SafeInvoke(eventArgs, handler, invoker => Removed -= invoker);
        }

        private void ContentLibraryOnUnpublished(object sender, EventArgs<string> eventArgs)
        {
            var handler = Unpublished;
            if (handler != null)
                SafeInvoke(eventArgs, handler, invoker => Unpublished -= invoker);
        }
    }
}
