/*
 * Exposes slide id, title and scene index, which Json.NET serializes as "id", "title" and
 * "scene_index". The scene index is a string.
 */
using Newtonsoft.Json;

namespace Zaldaren.Player;

public interface IThreeSixtyReviewSlide
{
    [JsonProperty(PropertyName = "id")]
    string Id { get; }

    [JsonProperty(PropertyName = "title")]
    string Title { get; }

    [JsonProperty(PropertyName = "scene_index")]
    string SceneIndex { get; }
}
