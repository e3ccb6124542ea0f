/*
 * Names the source and target locales of a review translation, and Newtonsoft leaves StackId out
 * of the JSON when it is null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewTranslation
{
    public string SourceLocale { get; set; }
    public string TargetLocale { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string StackId { get; set; }
}
