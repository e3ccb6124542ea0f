/*
 * Template package metadata that adds a product, an API thumbnail asset and per-slide metadata,
 * and supports equality with other template metadata.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ITemplateMeta : IContentLibraryPackageMeta, IPackageMeta, IEquatable<IPackageMeta>, IContentLibraryPackageMetaReference, IEquatable<IContentLibraryPackageMeta>, IEquatable<ITemplateMeta>
    {
        Product Product { get; }

        IApiAsset Thumbnail { get; }

        IEnumerable<ISlideMeta> Slides { get; }
    }
}
