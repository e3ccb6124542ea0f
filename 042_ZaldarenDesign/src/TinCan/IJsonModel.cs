using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// Represents TinCan xAPI model/statement that can be serialized to JSON
/// </summary>
internal interface IJsonModel
{
    /// <summary>
    /// Serializes this model to a JSON object using the default xAPI version.
    /// </summary>
    JObject ToJObject();

    /// <summary>
    /// Serializes this model to a JSON object shaped for the given xAPI version.
    /// </summary>
    JObject ToJObject(TCAPIVersion version);

    /// <summary>
    /// Returns the model as a JSON string; indented only when pretty is true.
    /// </summary>
    string ToJSON(bool pretty = false);

    /// <summary>
    /// Returns the model as a JSON string for the given xAPI version.
    /// </summary>
    string ToJSON(TCAPIVersion version, bool pretty = false);
}
