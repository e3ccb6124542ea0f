using System;
using System.Collections.Generic;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a slide meta
  /// </summary>
  public interface ISlideMeta : IEquatable<ISlideMeta>, IContentLibraryPackageMetaReference
  {
    /// <summary>
    /// Gets the meta.
    /// </summary>
    /// <remarks>
    /// We need this as the client-side renderers require knowledge of the un-suffixed template ID, even
    /// though the rendered metas are suffixed.
    /// </remarks>
    ITemplateMeta PackageReference { get; }

    /// <summary>
    /// Gets the type
    /// </summary>
    /// <value>The type</value>
    SlideType Type { get; }

    /// <summary>
    /// Gets the ID
    /// </summary>
    /// <value>The ID</value>
    string Id { get; }

    /// <summary>
    /// Slide ID used in the 4:3 variant of the template.
    /// </summary>
    string FourThreeId { get; }
    
    /// <summary>
    /// Slide ID used in the 16:9 variant of the template.
    /// </summary>
    string SixteenNineId { get; }

    /// <summary>
    /// Gets the name
    /// </summary>
    /// <value>The nme</value>
    string Name { get; }

    /// <summary>
    /// Gets the thumbnail
    /// </summary>
    IApiAsset Thumbnail { get; }

    /// <summary>
    /// Gets the filter tags
    /// </summary>
    IEnumerable<IFilterValueReference> FilterValues { get; }
  }
}
