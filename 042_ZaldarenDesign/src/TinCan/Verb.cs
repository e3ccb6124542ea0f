using System;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// An xAPI verb: its IRI and its display texts.
/// </summary>
internal sealed class Verb : JsonModel
{
    public Uri Id { get; set; }

    public LanguageMap Display { get; set; }

    public override JObject ToJObject(TCAPIVersion version)
    {
        var result = new JObject();
        if (Id != null)
        {
            result.Add("id", Id.ToString());
        }
        if (Display != null && !Display.IsEmpty)
        {
            result.Add("display", Display.ToJObject(version));
        }
        return result;
    }
}
