/*
 * Exposes an inner package library to clients, adding client info through the EventSource base.
 * Queries pass straight through, while CreateDownload and CancelDownload first wait for the base's
 * initializers. The constructor subscribes to the inner library's three typed download events, and
 * disposal removes those subscriptions. Each inner event is raised again twice: once as the typed
 * event with the same arguments, and once as a plain event carrying only the package id. Both
 * raises go through SafeInvoke, which is also given a callback that removes the handler it is
 * handed from that event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// T is the package metadata type; derived classes decide how the inner library's metas are
    /// presented.
    /// </summary>
    internal abstract class PackageLibrary<T> : EventSource, IPackageLibrary<T>
        where T : IPackageMeta
    {
        /// <summary>
        /// Abstract so each derived library can project the inner metas into its own form.
        /// </summary>
        public abstract IEnumerable<T> Metas { get; }

        public event EventHandler<EventArgs<string>> DownloadCreated;
        public event EventHandler<EventArgs<string, int>> DownloadProgressed;
        public event EventHandler<EventArgs<string, DownloadResultStatus>> DownloadCompleted;

        public event EventHandler<EventArgs<Download>> TypedDownloadCreated;
        public event EventHandler<EventArgs<Download,int>> TypedDownloadProgressed;
        public event EventHandler<EventArgs<Download, DownloadResultStatus>> TypedDownloadCompleted;

        /// <summary>
        /// The inner library that every query, command and event here comes from; it is set once in
        /// the constructor.
        /// </summary>
        protected IPackageLibrary<T> Library { get; }

        protected PackageLibrary(IPackageLibrary<T> packageLibrary, IClientInfo clientInfo) : base(clientInfo)
        {
            Library = packageLibrary;
            // Subscribing here makes inner events reach this wrapper from construction on; the
            // inner library keeps a reference to this object until UnsubscribeFromEvents runs.
            SubscribeToEvents();
        }
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // Without this the inner library would go on calling handlers on a disposed wrapper.
            UnsubscribeFromEvents();
        }

        public bool IsPublished(string packageId)
        {
            return Library.IsPublished(packageId);
        }
        public bool IsDownloaded(string packageId)
        {
            return Library.IsDownloaded(packageId);
        }
        public bool IsDownloading(string packageId)
        {
            return Library.IsDownloading(packageId);
        }
        public Download GetDownload(string packageId)
        {
            return Library.GetDownload(packageId);
        }
        public void CreateDownload(string packageId)
        {
            // Commands that change download state block until initialization completes, unlike the
            // read-only queries above.
            WaitForInitializers();
            Library.CreateDownload(packageId);
        }
        public void CancelDownload(string packageId)
        {
            WaitForInitializers();
            Library.CancelDownload(packageId);
        }

        private void SubscribeToEvents()
        {
            Library.TypedDownloadCreated += PackageLibraryOnDownloadCreated;
            Library.TypedDownloadProgressed += PackageLibraryOnDownloadProgressed;
            Library.TypedDownloadCompleted += PackageLibraryOnDownloadCompleted;
        }
        private void UnsubscribeFromEvents()
        {
            Library.TypedDownloadCreated -= PackageLibraryOnDownloadCreated;
            Library.TypedDownloadProgressed -= PackageLibraryOnDownloadProgressed;
            Library.TypedDownloadCompleted -= PackageLibraryOnDownloadCompleted;
        }

        private void PackageLibraryOnDownloadCreated(object sender, EventArgs<Download> eventArgs)
        {
            // Copying the delegate to a local before the null check stops a concurrent unsubscribe
            // from nulling it between the check and the call.
            var typedHandler = TypedDownloadCreated;
            if (typedHandler != null)
                this.SafeInvoke(eventArgs, typedHandler, invoker => TypedDownloadCreated -= invoker);
            // The plain event reduces the Download to its PackageId for subscribers that need only
            // the string.
            var handler = DownloadCreated;
            if (handler != null)
                this.SafeInvoke(EventArgs.Create(eventArgs.Value.PackageId), handler, invoker => DownloadCreated -= invoker);
        }
        private void PackageLibraryOnDownloadProgressed(object sender, EventArgs<Download, int> eventArgs)
        {
            var typedHandler = TypedDownloadProgressed;
            if (typedHandler != null)
                this.SafeInvoke(eventArgs, typedHandler, invoker => TypedDownloadProgressed -= invoker);
            // Item1 is the Download and Item2 the progress value, which is passed on unchanged
            // with the package id.
            var handler = DownloadProgressed;
            if (handler != null)
                this.SafeInvoke(EventArgs.Create(eventArgs.Item1.PackageId, eventArgs.Item2), handler, invoker => DownloadProgressed -= invoker);
        }
        private void PackageLibraryOnDownloadCompleted(object sender, EventArgs<Download, DownloadResultStatus> eventArgs)
        {
            var typedHandler = TypedDownloadCompleted;
            if (typedHandler != null)
                this.SafeInvoke(eventArgs, typedHandler, invoker => TypedDownloadCompleted -= invoker);
            // The plain completion event carries the package id and the same DownloadResultStatus
            // as the typed one.
            var handler = DownloadCompleted;
            if (handler != null)
                this.SafeInvoke(EventArgs.Create(eventArgs.Item1.PackageId, eventArgs.Item2), handler, invoker => DownloadCompleted -= invoker);
        }
    }
}
