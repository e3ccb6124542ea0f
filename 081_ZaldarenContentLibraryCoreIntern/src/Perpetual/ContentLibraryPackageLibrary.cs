/*
 * Presents a fixed set of package metadata, taken from a manifest data provider at construction,
 * as a library in which every listed package counts as both published and already downloaded. Id
 * lookups go through IsMatch, which compares case-insensitively. Download, cancel and remove
 * operations throw NotSupportedException. Every event ignores its subscribers, so no event is ever
 * raised. Subclasses supply only the filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zaldaren.ThreeSixty.Model;

using EventArgs = System.EventArgs;

namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
  internal abstract class ContentLibraryPackageLibrary<T>
    : IContentLibraryPackageLibrary<T>
    where T : IContentLibraryPackageMeta
  {
    public abstract IEnumerable<IFilter> Filters { get; }

    /// <summary>
    /// These empty accessors drop any handler that is added, and the same holds for every event
    /// below.
    /// </summary>
    public event EventHandler<EventArgs<string>> Removed
    {
      add { }
      remove { }
    }

    public event EventHandler<EventArgs<string>> Unpublished
    {
      add { }
      remove { }
    }

    public event EventHandler<EventArgs<string>> DownloadCreated
    {
      add { }
      remove { }
    }

    public event EventHandler<EventArgs<string, int>> DownloadProgressed
    {
      add { }
      remove { }
    }

    public event EventHandler<EventArgs<string, DownloadResultStatus>> DownloadCompleted
    {
      add { }
      remove { }
    }

    public event EventHandler<EventArgs<Download>> TypedDownloadCreated
    {
      add { }
      remove { }
    }

    public event EventHandler<EventArgs<Download, int>> TypedDownloadProgressed
    {
      add { }
      remove { }
    }

    public event EventHandler<EventArgs<Download, DownloadResultStatus>> TypedDownloadCompleted
    {
      add { }
      remove { }
    }

    public IEnumerable<T> Metas { get; private set; }

    protected ContentLibraryPackageLibrary(IPackageManifestDataProvider<T> packageManifestDataProvider)
    {
      // Only the sequence reference is stored here; IsPublished runs Any over Metas on each call.
      Metas = packageManifestDataProvider.Metas;
    }

    public bool IsPublished(string packageId)
      => Metas.Any(packageMeta => IsMatch(packageMeta, packageId));

    /// <summary>
    /// No separate download state exists, so a package counts as downloaded exactly when it is
    /// published.
    /// </summary>
    public bool IsDownloaded(string packageId)
      => IsPublished(packageId);

    public bool IsDownloading(string packageId)
      => false;

    public Download GetDownload(string packageId) => null;

    public void CreateDownload(string packageId)
      => throw new NotSupportedException();

    public void CancelDownload(string packageId)
      => throw new NotSupportedException();

    public bool CanRemove(string packageId)
      => false;

    public void Remove(string packageId) => throw new NotSupportedException();

    public void NotifyInUse(string packageId)
    {
    }

    public bool IsValid(string packageId)
    {
      return true;
    }

    /// <summary>
    /// Ordinal, case-insensitive comparison, so an id "Pack" matches a meta whose Id is "PACK".
    /// </summary>
    private static bool IsMatch(T meta, string metaId)
      => meta.Id.Equals(metaId, StringComparison.OrdinalIgnoreCase);
  }
}
