using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaldaren.Design.TextToSpeech;

/// <summary>
/// One page of the speech service's voice list, as its JSON answer gives it: the voices and the
/// token of the next page (null on the last page).
/// </summary>
internal sealed class DescribeVoicesResponse : IDescribeVoicesResponse
{
    [JsonProperty("NextToken")]
    public string NextToken { get; set; }

    [JsonProperty("Voices")]
    public List<Voice> Voices { get; set; } = new List<Voice>();

    IEnumerable<IVoice> IDescribeVoicesResponse.Voices => Voices ?? new List<Voice>();
}
