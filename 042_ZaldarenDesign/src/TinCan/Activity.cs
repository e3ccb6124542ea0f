using System;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// An xAPI activity, the usual target of a statement.
/// </summary>
internal class Activity : JsonModel, IStatementTarget
{
    public Uri Id { get; set; }

    public ActivityDefinition Definition { get; set; }

    public string ObjectType => "Activity";

    public override JObject ToJObject(TCAPIVersion version)
    {
        var result = new JObject { { "objectType", ObjectType } };
        if (Id != null)
        {
            result.Add("id", Id.ToString());
        }
        if (Definition != null)
        {
            result.Add("definition", Definition.ToJObject(version));
        }
        return result;
    }
}
