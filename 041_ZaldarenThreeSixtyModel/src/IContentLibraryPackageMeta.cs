/*
 * Package meta for content-library items that adds filter values, an auto-install flag, trial
 * availability and a URL, and also refers to a package meta.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IContentLibraryPackageMeta : IPackageMeta, IContentLibraryPackageMetaReference, IEquatable<IContentLibraryPackageMeta>
    {
        IEnumerable<IFilterValueReference> FilterValues { get; }
        bool AutoInstall { get; }
        bool IsAvailableInTrial { get; }
        Uri Url { get; }
    }
}
