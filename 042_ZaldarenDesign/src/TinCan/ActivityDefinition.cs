using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// The definition of an xAPI activity: its name and description.
/// </summary>
internal sealed class ActivityDefinition : JsonModel
{
    public LanguageMap Name { get; set; }

    public LanguageMap Description { get; set; }

    public override JObject ToJObject(TCAPIVersion version)
    {
        var result = new JObject();
        if (Name != null && !Name.IsEmpty)
        {
            result.Add("name", Name.ToJObject(version));
        }
        if (Description != null && !Description.IsEmpty)
        {
            result.Add("description", Description.ToJObject(version));
        }
        return result;
    }
}
