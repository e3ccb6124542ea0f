/*
 * Immutable pair of a package id and a download type, serializable by both the runtime serializer
 * and MessagePack.
 */
using System;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
[MessagePackObject(true)]
public sealed class Download
{
    public string PackageId { get; }
    public AssetDownloadType Type { get; }
    public Download(string packageId, AssetDownloadType type)
    {
        PackageId = packageId;
        Type = type;
    }
}
