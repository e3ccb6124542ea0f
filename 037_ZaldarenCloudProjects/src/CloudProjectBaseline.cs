using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Api.CloudManager;

namespace Zaldaren.CloudProjects;

/// <summary>What is known about the version of the project the application currently has open.</summary>
public sealed record CloudProjectBaseline
{
    /// <summary>Gets the cloud entity tag which the open version is based on.</summary>
    public required string Etag { get; init; }

    /// <summary>Gets the manifest which the open version is based on.</summary>
    public required CloudProjectManifest Manifest { get; init; }

    /// <summary>
    /// Gets the hash of the structure of the open project, when structure parts are part of the saved data.
    /// </summary>
    public string? StructureCanonicalHash { get; init; }

    /// <summary>Gets the file stamp of the local location the open version was saved to or opened from.</summary>
    public FileStamp? LocalFileStamp { get; init; }

    /// <summary>
    /// Gets the blobs the staged edit of the open project depends on which the cloud did not have when the open version
    /// was saved.
    /// </summary>
    public List<string> MissingInCloud { get; init; } = [];

    /// <summary>
    /// Gets the blobs which the open version in the application is known to depend on with the cloud confirming them.
    /// </summary>
    /// <param name="baseline">The baseline of the open project, if there is one.</param>
    /// <returns>The hashes; unless <c>baseline</c> is <c>null</c>, which is reported as an empty collection.</returns>
    public static HashSet<string> GetConfirmedHashes(CloudProjectBaseline? baseline)
    {
        // Hashes are compared without regard to case, so an upper-case and a lower-case spelling
        // of one digest count as the same blob.
        var hashes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (baseline is null)
        {
            return hashes;
        }
        // Both the parts and the structure bundle are collected before anything is taken away, so
        // a hash listed as missing is removed whichever of them refers to it.
        hashes.UnionWith(baseline.Manifest.Parts.Select(part => part.Sha256));
        if (baseline.Manifest.StructureBundle is not null)
        {
            hashes.Add(baseline.Manifest.StructureBundle.Sha256);
        }
        // Blobs the cloud did not have at save time stay unconfirmed even though the manifest
        // names them; for example, parts A, B and C with B missing yield A and C.
        hashes.ExceptWith(baseline.MissingInCloud);
        return hashes;
    }
}
