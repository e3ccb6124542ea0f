/*
 * An immutable record of a fetch result: a flag for whether the fetch ran, plus entry and key
 * lists that default to empty.
 */
using Zaldaren.Configuration;

using MessagePack;

using System;
using System.Collections.Generic;

#nullable enable

namespace Zaldaren.ThreeSixty.Model.SharedLabs;

[MessagePackObject(true)]
public sealed record SharedLabsFetchResult
{
    public bool WasFetched { get; init; }

    public IReadOnlyList<SharedLabsEntry> Entries { get; init; } = Array.Empty<SharedLabsEntry>();

    public IReadOnlyList<string> EnabledKeys { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Each access builds a new instance with WasFetched false and both lists empty.
    /// </summary>
    public static SharedLabsFetchResult NotFetched => new();
}
