using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using TriggerAction = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.AI.Chat.Tools.ProjectModel;

/// <summary>
/// Reads a trigger action that a jq query wrote back by its name in any casing (or by its number), and
/// writes it by name.
/// </summary>
internal sealed class TriggerActionJsonConverter : JsonConverter<TriggerAction>
{
    public override TriggerAction Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Number && reader.TryGetInt32(out var number))
        {
            return (TriggerAction)number;
        }

        var name = reader.TokenType == JsonTokenType.String ? reader.GetString() : null;
        if (name != null && Enum.TryParse(name, ignoreCase: true, out TriggerAction action))
        {
            return action;
        }

        throw new JsonException($"'{name}' is no trigger action.");
    }

    public override void Write(Utf8JsonWriter writer, TriggerAction value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.ToString());
}
