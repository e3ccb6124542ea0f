using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Api.CloudManager;

namespace Zaldaren.CloudProjects;

/// <summary>A version of a project changed locally but not yet confirmed by the cloud.</summary>
public sealed record CloudProjectPendingSave
{
    /// <summary>Gets the unique key of the version.</summary>
    public Guid Id { get; init; }

    /// <summary>Gets the contents of the sequence file when the version was staged.</summary>
    public long Sequence { get; init; }

    /// <summary>Gets the cloud entity tag the version is built on; <c>null</c> for a project created from nothing.</summary>
    public string? BaseEtag { get; init; }

    /// <summary>Gets the manifest of the version.</summary>
    public required CloudProjectManifest Manifest { get; init; }

    /// <summary>
    /// Gets the hash of the structure of the version, when structure parts are part of the saved data.
    /// </summary>
    public string? StructureCanonicalHash { get; init; }

    /// <summary>Gets the blobs the version depends on which the cloud has not confirmed as present.</summary>
    public List<string> UnconfirmedBlobs { get; init; } = [];

    /// <summary>Gets the file stamp of the local location the version is to be saved to; when there is one.</summary>
    public FileStamp? LocalFileStamp { get; init; }

    /// <summary>Gets the time the version was staged.</summary>
    public DateTimeOffset StagedAt { get; init; }
}
