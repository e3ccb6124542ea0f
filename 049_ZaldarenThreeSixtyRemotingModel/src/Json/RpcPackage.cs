/*
 * Serializable package record whose MessagePack keys are its property names.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

[MessagePackObject(keyAsPropertyName: true)]
public record RpcPackage(string Md5Checksum, Uri Url, ulong FileSizeBytes) : IPackage
{
    /// <summary>
    /// Builds the record from the three values of any IPackage.
    /// </summary>
    public RpcPackage(IPackage package) : this(package.Md5Checksum, package.Url, package.FileSizeBytes)
    {
    }
}
