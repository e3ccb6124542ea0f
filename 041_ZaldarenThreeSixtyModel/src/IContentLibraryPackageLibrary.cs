/*
 * A covariant package library of content-library metas that adds filters, a CanRemove check beside
 * Remove, in-use and validity calls by package id, and Removed and Unpublished events that carry
 * the package id.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface
        IContentLibraryPackageLibrary<out T> : IPackageLibrary<T> where T : IContentLibraryPackageMeta
    {
        event EventHandler<EventArgs<string>> Removed;
        event EventHandler<EventArgs<string>> Unpublished;

        IEnumerable<IFilter> Filters { get; }

        bool CanRemove(string packageId);
        void Remove(string packageId);
        void NotifyInUse(string packageId);
        bool IsValid(string packageId);
    }
}
