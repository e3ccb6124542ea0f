using System;
using Zaldaren.ThreeSixty.Model;

using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// Md5Checksum and Url are the message keys; renaming either breaks the other side.
/// </summary>
[MessagePackObject(keyAsPropertyName: true)]
public record RpcApiAsset(string Md5Checksum, Uri Url) : IApiAsset
{
    public RpcApiAsset(IApiAsset apiAsset) : this(apiAsset.Md5Checksum, apiAsset.Url)
    {
    }
}
