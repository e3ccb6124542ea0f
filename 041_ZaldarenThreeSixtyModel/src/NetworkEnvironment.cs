/*
 * JSON-bound settings: a staging flag and an optional metrics URI, both left at their defaults
 * when absent.
 */
using System;
using Zaldaren.Configuration;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

public sealed class NetworkEnvironment : INetworkEnvironment, IMetricsUri
{
    [JsonProperty(Required = Required.Default)]
    public bool UseStage { get; set; }

    [JsonProperty(Required = Required.Default)]
    public Uri Metrics { get; set; }
}
