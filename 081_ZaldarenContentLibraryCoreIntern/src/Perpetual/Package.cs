/*
 * Package stub keyed only by an id, which Md5Checksum returns as is. Reading the URL, the
 * protection flag or the file size throws NotSupportedException.
 */
using System;

using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
  internal sealed class Package : IPackage
  {
    private readonly string id;

    public string Md5Checksum => id;

    public Uri Url => throw new NotSupportedException();

    public bool IsProtected => throw new NotSupportedException();

    public ulong FileSizeBytes => throw new NotSupportedException();

    public Package(string id)
    {
      this.id = id;
    }
  }
}
