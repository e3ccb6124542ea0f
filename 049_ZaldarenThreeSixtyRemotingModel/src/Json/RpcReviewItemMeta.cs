/*
 * Holds a review item's metadata as an IReviewItemMeta record that MessagePack serializes by
 * property name.
 */
using System;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// Data transformation object that represents a review item.
/// </summary>
[MessagePackObject(true)]
public record RpcReviewItemMeta(
    Product Product,
    string Id,
    string ProjectId,
    string Title,
    Uri Url,
    DateTimeOffset UpdatedAt,
    RpcApiAsset Thumbnail,
    RpcPlatform Platform) : IReviewItemMeta
{
    
    /// <summary>
    /// Wraps the thumbnail and platform in new RpcApiAsset and RpcPlatform objects instead of
    /// keeping the interface instances.
    /// </summary>
    public RpcReviewItemMeta(IReviewItemMeta meta) : this(
        meta.Product,
        meta.Id,
        meta.ProjectId,
        meta.Title,
        meta.Url,
        meta.UpdatedAt,
        new RpcApiAsset(meta.Thumbnail),
        new RpcPlatform(meta.Platform))
    {
    }
    
    /// <summary>
    /// Explicit implementations return the Rpc-typed members as the interface's types.
    /// </summary>
    IApiAsset IReviewItemMeta.Thumbnail => Thumbnail;
    
    IPlatform IReviewItemMeta.Platform => Platform;
}
