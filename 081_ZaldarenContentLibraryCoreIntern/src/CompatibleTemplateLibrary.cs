/*
 * Wraps a full template library so that only templates whose meta product equals the given product
 * are visible. Queries and commands such as CreateDownload or Remove go straight to the full
 * library with no product check. Events from the full library are relayed only when their package
 * id belongs to a compatible template. Every read of Metas filters the full list again and adds
 * the ids it finds to a remembered set. The Unpublished relay checks that set instead of the
 * current list.
 */
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using EventArgs = System.EventArgs;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class CompatibleTemplateLibrary : ICompatibleTemplateLibrary
    {
        private readonly ITemplateLibrary fullLibrary;
        private readonly Product product;
        /// <summary>
        /// A case-insensitive set of every compatible id that any read of Metas has produced. It
        /// only grows and is never cleared. Each access takes a lock on the set, so a union from a
        /// Metas read and a lookup from the Unpublished handler never interleave.
        /// </summary>
        private readonly HashSet<string> compatibleIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public event EventHandler<EventArgs<string>> Removed;
        public event EventHandler<EventArgs<string>> DownloadCreated;
        public event EventHandler<EventArgs<string, int>> DownloadProgressed;
        public event EventHandler<EventArgs<string, DownloadResultStatus>> DownloadCompleted;
        public event EventHandler<EventArgs<Download>> TypedDownloadCreated;
        public event EventHandler<EventArgs<Download, int>> TypedDownloadProgressed;
        public event EventHandler<EventArgs<Download, DownloadResultStatus>> TypedDownloadCompleted;
        public event EventHandler<EventArgs<string>> Unpublished;

        /// <summary>
        /// Re-filtered and copied to a new list on every read, so a meta added to the full library
        /// shows up on the next access without any cache to refresh. The ids read are remembered
        /// for the Unpublished check.
        /// </summary>
        public IEnumerable<ITemplateMeta> Metas => RememberCompatible(fullLibrary.Metas.Where((meta) => meta.Product.Equals(product)).ToList());

        public IEnumerable<IFilter> Filters => fullLibrary.Filters;

        public IEnumerable<IFilter> SlideFilters => fullLibrary.SlideFilters;

        public CompatibleTemplateLibrary(ITemplateLibrary fullLibrary, Product product)
        {
            this.fullLibrary = fullLibrary;
            this.product = product;
            // This read seeds compatibleIds before any handler is attached. Without it, an
            // Unpublished event for a template that was compatible at construction would be
            // dropped if nothing had read Metas yet.
            _ = Metas;
            // The ids arrive in events raised after the fact; a removed template must still be in
            // the full library's metas to pass the check, or its event is dropped. An unpublished
            // template is also matched against compatible ids seen earlier.
            fullLibrary.Removed += (object sender, EventArgs<string> args) => { if (IsCompatible(args.Value)) Removed?.Invoke(this, args); };
            // Only the typed download events of the full library are subscribed. Each relay raises
            // the typed event first, then the untyped one, which carries just the PackageId (and
            // the progress value or status). Subscribers to the untyped events therefore depend on
            // the typed ones firing.
            fullLibrary.TypedDownloadCreated += (object sender, EventArgs<Download> args) =>
            {
                if (IsCompatible(args.Value.PackageId))
                {
                    TypedDownloadCreated?.Invoke(this, args);
                    DownloadCreated?.Invoke(this, EventArgs.Create(args.Value.PackageId));
                }
            };
            fullLibrary.TypedDownloadProgressed += (object sender, EventArgs<Download, int> args) =>
            {
                if (IsCompatible(args.Item1.PackageId))
                {
                    TypedDownloadProgressed?.Invoke(this, args);
                    DownloadProgressed?.Invoke(this, EventArgs.Create(args.Item1.PackageId, args.Item2));
                }
            };
            fullLibrary.TypedDownloadCompleted += (object sender, EventArgs<Download, DownloadResultStatus> args) =>
            {
                if (IsCompatible(args.Item1.PackageId))
                {
                    TypedDownloadCompleted?.Invoke(this, args);
                    DownloadCompleted?.Invoke(this, EventArgs.Create(args.Item1.PackageId, args.Item2));
                }
            };
            fullLibrary.Unpublished += (object sender, EventArgs<string> args) => { if (WasCompatible(args.Value)) Unpublished?.Invoke(this, args); };
        }

        /// <summary>
        /// These members do no compatibility check. A package id of another product is handled by
        /// the full library exactly as given.
        /// </summary>
        public bool IsPublished(string packageId) => fullLibrary.IsPublished(packageId);

        public bool IsDownloaded(string packageId) => fullLibrary.IsDownloaded(packageId);

        public bool IsDownloading(string packageId) => fullLibrary.IsDownloading(packageId);

        public Download GetDownload(string packageId) => fullLibrary.GetDownload(packageId);

        public bool IsValid(string packageId) => fullLibrary.IsValid(packageId);

        public void CreateDownload(string packageId) => fullLibrary.CreateDownload(packageId);

        public void CancelDownload(string packageId) => fullLibrary.CancelDownload(packageId);

        public bool CanRemove(string packageId) => fullLibrary.CanRemove(packageId);

        public void Remove(string packageId) => fullLibrary.Remove(packageId);

        public void NotifyInUse(string packageId) => fullLibrary.NotifyInUse(packageId);

        /// <summary>
        /// Each call goes through Metas, so every relayed event rescans all metas of the full
        /// library and records their ids as a side effect. The comparison ignores case, so an event
        /// id "AbC" matches a meta id "abc".
        /// </summary>
        private bool IsCompatible(string templateId) => Metas.Any((meta) => meta.Id.Equals(templateId, StringComparison.OrdinalIgnoreCase));

        private IEnumerable<ITemplateMeta> RememberCompatible(IEnumerable<ITemplateMeta> metas)
        {
            // UnionWith skips ids already present, ignoring case, so repeated reads keep one entry
            // per distinct id.
            lock (compatibleIds) compatibleIds.UnionWith(metas.Select((meta) => meta.Id));
            return metas;
        }

        private bool WasCompatible(string templateId)
        {
            lock (compatibleIds) return compatibleIds.Contains(templateId);
        }
    }
}
