using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// The JSON forms of an xAPI model; a model builds only <see cref="ToJObject(TCAPIVersion)"/>.
/// </summary>
internal abstract class JsonModel : IJsonModel
{
    public abstract JObject ToJObject(TCAPIVersion version);

    public JObject ToJObject() => ToJObject(TCAPIVersion.Latest());

    public string ToJSON(bool pretty = false) => ToJSON(TCAPIVersion.Latest(), pretty);

    public string ToJSON(TCAPIVersion version, bool pretty = false) =>
        ToJObject(version ?? TCAPIVersion.Latest()).ToString(pretty ? Formatting.Indented : Formatting.None);
}
