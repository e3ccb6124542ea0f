/*
 * Describes a created review item: its product, identifiers, title, URL, and thumbnail location
 * with an MD5 checksum.
 */
using Zaldaren.Model;
using System;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IReviewItemCreateResponse
    {
        Product Product { get; }

        string Id { get; }

        string ProjectId { get; }

        string Title { get; }

        Uri Url { get; }

        string ThumbnailUrl { get; }

        string ThumbnailMD5CheckSum { get; }
    }
}
