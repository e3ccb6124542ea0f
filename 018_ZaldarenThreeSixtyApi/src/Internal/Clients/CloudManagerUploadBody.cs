/*
 * Holds an upload instruction: a kind, a URL with headers for a single upload, or an upload id
 * with part size, part count and part URLs, plus an expiry.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Api.CloudManager;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerUploadBody
{
    /// <summary>
    /// Kind is compared as a string, such as "single" or "multipart", with no enum parsing.
    /// </summary>
    public string Kind { get; set; }
    public string Url { get; set; }
    public Dictionary<string, string> Headers { get; set; }
    public string UploadId { get; set; }
    public long PartSize { get; set; }
    public int PartCount { get; set; }
    public List<BlobPartUrl> PartUrls { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
}
