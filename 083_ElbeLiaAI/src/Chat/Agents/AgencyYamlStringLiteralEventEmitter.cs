using YamlDotNet.Core;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.EventEmitters;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// Writes every string that spans several lines as a literal block scalar ("|"), so instructions
/// and source text read in YAML as they were written instead of as one escaped line.
/// </summary>
internal sealed class AgencyYamlStringLiteralEventEmitter(IEventEmitter nextEmitter) : ChainedEventEmitter(nextEmitter)
{
    public override void Emit(ScalarEventInfo eventInfo, IEmitter emitter)
    {
        if (eventInfo.Source.Value is string text && text.Contains('\n'))
        {
            eventInfo.Style = ScalarStyle.Literal;
        }

        base.Emit(eventInfo, emitter);
    }
}
