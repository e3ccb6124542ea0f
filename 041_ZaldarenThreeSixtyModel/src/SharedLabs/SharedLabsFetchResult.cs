/*
 * Carries the result of a shared-labs fetch: a flag for whether fetching happened, the fetched
 * entries and the enabled keys, under name-based MessagePack keys.
 */
using System.Collections.Generic;
using MessagePack;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model.SharedLabs
{
    [MessagePackObject]
    public class SharedLabsFetchResult
    {
        [Key("WasFetched")] public bool WasFetched { get; set; }
        [Key("Entries")] public IReadOnlyList<SharedLabsEntry> Entries { get; set; }
        [Key("EnabledKeys")] public IReadOnlyList<string> EnabledKeys { get; set; }
    }
}
