using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design.PreviewModel;

/// <summary>
/// Describes a changed JavaScript trigger to the running preview player, which replaces the trigger
/// with that preview id: its id, its name and the event that runs it.
/// </summary>
internal static class PreviewJavaScriptTriggerDescriptor
{
    public static string BuildJson(ITriggerBase trigger)
    {
        return new JObject
        {
            ["id"] = trigger.PreviewId,
            ["name"] = trigger.Name,
            ["event"] = trigger.EventDescription()
        }.ToString(Formatting.None);
    }
}
