/*
 * Exposes a scene title, which Json.NET serializes under the name "title".
 */
using Newtonsoft.Json;

namespace Zaldaren.Player;

public interface IThreeSixtyReviewScene
{
    [JsonProperty(PropertyName = "title")]
    string Title { get; }
}
