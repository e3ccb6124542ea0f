using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// An xAPI statement: a verb and its target (the actor is added by the player at run time).
/// </summary>
internal sealed class Statement : JsonModel
{
    public Verb Verb { get; set; }

    public IStatementTarget Target { get; set; }

    public override JObject ToJObject(TCAPIVersion version)
    {
        var result = new JObject();
        if (Verb != null)
        {
            result.Add("verb", Verb.ToJObject(version));
        }
        if (Target != null)
        {
            result.Add("object", Target.ToJObject(version));
        }
        return result;
    }
}
