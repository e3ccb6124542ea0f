/*
 * Base metadata record holding an id, a name and an IPackage; reading any other property throws
 * NotSupportedException. Equality and hashing depend only on Id, compared ordinally ignoring case,
 * so metas with ids "Pkg" and "pkg" are equal.
 */
using System;
using System.Collections.Generic;

using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
  internal abstract class PackageMeta
    : IContentLibraryPackageMeta
  {
    private readonly string id;
    private readonly string name;
    private readonly IPackage package;

    /// <summary>
    /// The meta acts as its own package reference.
    /// </summary>
    public IContentLibraryPackageMeta PackageReference => this;

    public string Id => id;

    public string Name => name;

    public Uri Url => throw new NotSupportedException();

    public IEnumerable<IFilterValueReference> FilterValues => throw new NotSupportedException();

    public IPackage Package => package;

    public DateTimeOffset PublishedAt => throw new NotSupportedException();

    public bool AutoInstall => throw new NotSupportedException();

    public bool IsAvailableInTrial => throw new NotSupportedException();

    protected PackageMeta(string id, string name, IPackage package)
    {
      this.id = id;
      this.name = name;
      this.package = package;
    }

    public override bool Equals(object obj)
      => obj is IContentLibraryPackageMeta other
    && Equals(other);

    public bool Equals(IContentLibraryPackageMeta other)
      => Equals((IPackageMeta)other);

    public bool Equals(IPackageMeta other)
    {
      if (other is null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return string.Equals(Id, other.Id, StringComparison.OrdinalIgnoreCase);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // This uses the same case-insensitive comparer as Equals, so equal ids hash alike. The
        // unchecked block lets the multiplication by 397 wrap on overflow instead of throwing.
        return StringComparer.OrdinalIgnoreCase.GetHashCode(Id) * 397;
      }
    }
  }
}
