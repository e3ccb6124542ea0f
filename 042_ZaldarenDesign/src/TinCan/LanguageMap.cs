using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// An xAPI language map: texts by language code ("en-US").
/// </summary>
internal sealed class LanguageMap : JsonModel
{
    private readonly Dictionary<string, string> map;

    public LanguageMap()
    {
        map = new Dictionary<string, string>();
    }

    public LanguageMap(Dictionary<string, string> map)
    {
        this.map = new Dictionary<string, string>(map);
    }

    public bool IsEmpty => map.Count == 0;

    public void Add(string language, string text) => map[language] = text;

    public override JObject ToJObject(TCAPIVersion version)
    {
        var result = new JObject();
        foreach (var pair in map)
        {
            result.Add(pair.Key, pair.Value);
        }
        return result;
    }
}
