/*
 * Pairs a version string with a mutable list of values for Newtonsoft.Json. It exposes the list as
 * a read-only IEnumerable through the interface.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal;

[DebuggerDisplay("Version = {" + nameof(Version) + "}")]
internal sealed class VersionedList<T> : IVersionedEnumerable<T> {
    /// <summary>
    /// Required.Always makes deserialization fail when either property is absent or null in the
    /// JSON.
    /// </summary>
    [JsonProperty("Version", Required = Required.Always)]
    public string Version { get; set; }

    [JsonProperty("Values", Required = Required.Always)]
    public List<T> Values { get; set; }

    IEnumerable<T> IVersionedEnumerable<T>.Values => Values;
}
