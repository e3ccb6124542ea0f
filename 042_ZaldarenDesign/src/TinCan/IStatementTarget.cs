using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// Represents the target object of a TinCan xAPI statement.
/// </summary>
internal interface IStatementTarget
{
    /// <summary>
    /// Builds the JSON object for this target in the given xAPI version.
    /// </summary>
    public JObject ToJObject(TCAPIVersion version);

    /// <summary>
    /// The xAPI objectType value written for this target.
    /// </summary>
    public string ObjectType { get; }
}
