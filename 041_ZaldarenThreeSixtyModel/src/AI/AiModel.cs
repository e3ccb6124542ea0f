/*
 * Describes one AI model, storing its creation time as an integer that CommonUtils.EpochToDateTime
 * converts.
 */
using System;
using Newtonsoft.Json;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiModel
{
    /// <summary>
    /// Computed from Created on each read, so MessagePack skips it.
    /// </summary>
    [IgnoreMember]
    public DateTime CreatedDateTime => CommonUtils.EpochToDateTime(Created);

    public int Created { get; set; }
    public string Id { get; set; }

    [JsonProperty("owned_by")]
    public string OwnedBy { get; set; }
}
