/*
 * Inert template library. Nothing in this class assigns its three collections, so they read as
 * null. Its event accessors drop every handler, so nothing is ever raised. NotifyInUse does
 * nothing, and every other query or action throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Templates.Model
{
    internal sealed class DummyTemplateLibrary : ITemplateLibrary
    {
        public IEnumerable<ITemplateMeta> Metas { get; private set; }

        public IEnumerable<IFilter> Filters { get; private set; }

        public IEnumerable<IFilter> SlideFilters { get; private set; }

        /// <summary>
        /// Empty add and remove bodies discard subscriptions, so subscribing or unsubscribing
        /// succeeds silently and no handler is ever called; the same holds for all eight events
        /// here.
        /// </summary>
        public event EventHandler<EventArgs<string>> Removed { add { } remove { } }

        public event EventHandler<EventArgs<string>> Unpublished { add { } remove { } }

        public event EventHandler<EventArgs<string>> DownloadCreated { add { } remove { } }

        public event EventHandler<EventArgs<string, int>> DownloadProgressed { add { } remove { } }

        public event EventHandler<EventArgs<string, DownloadResultStatus>> DownloadCompleted { add { } remove { } }

        public event EventHandler<EventArgs<Download>> TypedDownloadCreated { add { } remove { } }

        public event EventHandler<EventArgs<Download, int>> TypedDownloadProgressed { add { } remove { } }

        public event EventHandler<EventArgs<Download, DownloadResultStatus>> TypedDownloadCompleted { add { } remove { } }

        /// <summary>
        /// Each package query and action from here on throws NotSupportedException whatever the
        /// packageId, so callers must not reach them through this library.
        /// </summary>
        public bool IsPublished(string packageId)
        {
            throw new NotSupportedException();
        }

        public bool IsDownloaded(string packageId)
        {
            throw new NotSupportedException();
        }

        public bool IsDownloading(string packageId)
        {
            throw new NotSupportedException();
        }

        public Download GetDownload(string packageId)
        {
            throw new NotSupportedException();
        }

        public void CreateDownload(string packageId)
        {
            throw new NotSupportedException();
        }

        public void CancelDownload(string packageId)
        {
            throw new NotSupportedException();
        }

        public bool CanRemove(string packageId)
        {
            throw new NotSupportedException();
        }

        public void Remove(string packageId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The only method here that completes without throwing; it ignores packageId and returns
        /// at once.
        /// </summary>
        public void NotifyInUse(string packageId)
        {
        }

        public bool IsValid(string packageId)
        {
            throw new NotSupportedException();
        }
    }
}
